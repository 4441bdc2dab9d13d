/*
 * Fills the Resolution dropdown with the screen's supported resolutions, preselects the entry
 * matching the current screen size, and applies the chosen entry using the Fullscreen toggle's
 * state. When selected it moves the Duck image beside this object, and when deselected it resets
 * the dropdown title's color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResolutionOptions : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    Dropdown resolution;
    Text title;
    /// <summary>
    /// Kept so a dropdown index maps back to its resolution, because the options are added in this
    /// same order.
    /// </summary>
    Resolution[] resolutions;
    Image duck;

    void Start()
    {
        resolution = GameObject.Find("Resolution").GetComponent<Dropdown>();
        title = resolution.gameObject.GetComponentInChildren<Text>();
        List<string> resList = new List<string>();
        resolutions = Screen.resolutions;

        foreach (Resolution res in resolutions)
        {
            resList.Add(res.width + "x" + res.height);
        }
        resolution.ClearOptions();
        resolution.AddOptions(resList);

        for (int i = 0; i < resolutions.Length; i++)
        {
            // The loop never breaks, so if several entries share the current size (for example at
            // different refresh rates) the last one is chosen; if none match, the dropdown keeps
            // its value.
            if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
            {
                resolution.value = i;
            }
        }

        duck = GameObject.Find("Duck").GetComponent<Image>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log(this.gameObject.name + " was selected");
        //move the duck to the left of the current gameObject
        duck.transform.position = new Vector3(transform.position.x - 2.7f, transform.position.y + 0.3f);
        duck.transform.localScale = new Vector3(1, 1, 1);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        title.canvasRenderer.SetColor(new Color(1, 1, 1));
        Debug.Log(this.gameObject.name + "was deselected");

    }

    //////END OF ONSELECT AND ONDESELECT

    public void changeResolution()
    {
        Resolution resize = resolutions[resolution.value];
        // The fullscreen flag is read from the toggle each time this is called.
        Screen.SetResolution(resize.width, resize.height, GameObject.Find("Fullscreen").GetComponent<Toggle>().isOn);
    }


}
