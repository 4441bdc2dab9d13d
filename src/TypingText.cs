/*
 * Animates a UI Text like a typewriter: it keeps a target string, can blank the text while
 * disabling any Button and SelectionPointer on the object, then reveals the string one character
 * per delay with an underscore cursor and a sound per letter. When loop is set, a spinning cursor
 * then cycles after the text forever. Callers run typeText or startup as coroutines, and call
 * setText first to change what gets typed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypingText : MonoBehaviour
{
    Text text;
    string original;
    public float delay;
    Button butt;
    SelectionPointer sel;
    public bool loop;
    AudioSource audio;

    void Awake()
    {
        // Uses a Text on this object if there is one, otherwise the first one found among the
        // children.
        if (GetComponent<Text>() == null)
        {
            text = GetComponentInChildren<Text>();
        }
        else
        {
            text = GetComponent<Text>();
        }
        original = text.text;
        butt = GetComponent<Button>();
        sel = GetComponent<SelectionPointer>();
        // Relies on PrefManager.instance already being set when this Awake runs.
        audio = PrefManager.instance.GetComponent<AudioSource>();

    }

    public void setText(string txt)
    {
        // Only stores the string; the visible text changes on the next typeText or skipAnim.
        original = txt;
    }

    public void blankText()
    {
        text.text = string.Empty;
        if (butt != null)
        {
            butt.enabled = false;
        }
        if (sel != null)
        {
            sel.enabled = false;
        }
    }

    public void skipAnim()
    {
        text.text = original;
        // typeText never calls enableButts itself, so skipAnim or a caller has to restore the
        // button.
        enableButts();
    }

    public void enableButts()
    {
        if (butt != null)
        {
            butt.enabled = true;
        }
        if (sel != null)
        {
            sel.enabled = true;
        }
    }

    public IEnumerator startup()
    { //this is the text for the logo and duck text
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < 3; i++)
        {
            text.text = "_";
            yield return new WaitForSeconds(.2f);
            text.text = string.Empty;
            yield return new WaitForSeconds(.1f);
        }
    }

    public IEnumerator typeText()
    {
        text.text = "_";
        //go letter by letter
        for (int i = 1; i <= original.Length; i++)
        {
            yield return new WaitForSeconds(delay);
            // Example: original "GO" shows "_", then "G_" after one delay, "GO_" after two, and
            // finally "GO".
            text.text = original.Substring(0, i) + "_";
            audio.Play();
        }

        text.text = original;

        if (loop)
        {
            // loopText never ends on its own; it changes the cursor every 0.5 s, making a full
            // turn every 2 s.
            StartCoroutine(loopText());
        }
    }

    public IEnumerator loopText()
    {
        while (true)
        {
            text.text = original + "/";
            yield return new WaitForSeconds(.5f);
            text.text = original + "-";
            yield return new WaitForSeconds(.5f);
            text.text = original + "\\";
            yield return new WaitForSeconds(.5f);
            text.text = original + "|";
            yield return new WaitForSeconds(.5f);
        }
    }

}
