/*
 * Keeps one object alive across scene loads that holds the highest unlocked level in a static
 * counter, and watches key presses in the Menu scene for the up, up, down, down, left, right,
 * left, right, B, A sequence. Finishing the sequence sets progress to 12 and has a TypingText on
 * whichever menu panel is active type a message. levelComplete only ever raises progress, and
 * resetProgress drops it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PrefManager : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts read it as PrefManager.progress, and its value is untouched when a
    /// duplicate object is destroyed.
    /// </summary>
    public static int progress;
    public static PrefManager instance;
    /// <summary>
    /// Number of sequence keys matched in order so far, from 0 up to 9.
    /// </summary>
    int KCodeProgress;

    void Awake()
    {
        //this replaces start
        if (instance == null)
        {
            instance = this;
            // Keeps this object through scene changes; any copy that arrives with a later scene
            // finds instance set and destroys itself below, so the first one wins.
            DontDestroyOnLoad(this);

            progress = 1; //count on this beginning as 1
            KCodeProgress = 0;
        }

        else if (this != instance)
        {//if an instance already exists then this objects destroyed
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        //konami code is up up down down left right left right b a
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            // A branch only advances when the pressed key is the one expected at the current
            // count, and the else-if chain allows at most one step per frame.
            if (Input.GetKeyDown(KeyCode.UpArrow) && KCodeProgress == 0)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow) && KCodeProgress == 1)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) && KCodeProgress == 2)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) && KCodeProgress == 3)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) && KCodeProgress == 4)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) && KCodeProgress == 5)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) && KCodeProgress == 6)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) && KCodeProgress == 7)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.B) && KCodeProgress == 8)
            {
                KCodeProgress++;
            }
            else if (Input.GetKeyDown(KeyCode.A) && KCodeProgress == 9)
            {
                // KCodeProgress is left at 9 here, so pressing A again runs this branch again.
                progress = 12;
                //setting the text
                GameObject textcon = GameObject.Find("MainMenu");
                // Falls back to the Instructions panel when MainMenu is missing or inactive; if
                // neither is active, progress still changes but no message is shown.
                if (textcon != null && textcon.activeSelf)
                {
                    //menu text
                    TypingText text = textcon.GetComponentInChildren<TypingText>();
                    text.setText("ALL LEVELS UNLOCKED");
                    StartCoroutine(text.typeText());
                }
                else
                {
                    //instruction text
                    GameObject instructCon = GameObject.Find("Instructions");
                    if (instructCon != null && instructCon.activeSelf)
                    {
                        TypingText text = GameObject.Find("LevelPanel").GetComponentInChildren<TypingText>();
                        text.setText("ALL LEVELS UNLOCKED");
                        StartCoroutine(text.typeText());
                    }
                }
            }

            else if (Input.anyKeyDown)
            {
                // Any key that does not match the expected step restarts the count, e.g. Up, Up,
                // Up: the third Up arrives at count 2, matches no branch, and resets to 0.
                KCodeProgress = 0;
            }

        }
    }

    public void levelComplete(int level)
    {
        // Example: with progress 3, levelComplete(2) leaves 3, while levelComplete(5) sets 5.
        if (level > progress)
        { //if hasn't been beat
            progress = level;
        }
    }

    public void resetProgress()
    {
        // Returns to the same starting value that Awake sets.
        progress = 1;
    }
}
