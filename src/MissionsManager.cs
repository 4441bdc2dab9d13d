/*
 * Unlocks mission buttons up to the saved progress count when enabled, swaps which info panel is
 * shown, and loads the scene named Level plus a button index.
 */
using UnityEngine;
using System.Collections.Generic; //so we can use List

public class MissionsManager : MonoBehaviour
{
    public GameObject[] buttons;
    public GameObject[] info;

    private GameObject currInfo;

    public void activateInfo(int idx)
    {
        if (currInfo != null) currInfo.SetActive(false);
        currInfo = info[idx];
        currInfo.SetActive(true);
    }

    void OnEnable()
    {
        foreach (GameObject g in buttons)
        {
            g.SetActive(false);
        }
        // Progress 3 shows buttons 0, 1 and 2, and progress 0 leaves all of them hidden.
        for (int i=0; i<PrefManager.progress; i++) // activate by progress level
        {
            buttons[i].SetActive(true);
        }
    }

    public void buttonCall(int idx)
    {
        LoadManager.instance.changeScene("Level" + idx);
    }
}
