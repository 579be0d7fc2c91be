/*
 * Turns one typed line into engine calls: the first word picks the command and the rest of the
 * line is its argument. tap presses a named active object for one frame, click presses nothing,
 * swipe runs two one-finger frames, wait runs frames for the given seconds, and show prints the
 * active hierarchy from its roots.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed commands, one a line, turned into presses, swipes and frames.
/// </summary>
public static class Commands
{
    public static void Execute(string line)
    {
        // Splitting into at most two parts keeps spaces in the argument, so "tap Play Again" looks
        // for "Play Again"; a blank line leaves words[0] empty.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        float seconds;
        switch (words[0])
        {
            case "tap":
                // Find skips objects inactive in the hierarchy, so buttons under a hidden Result
                // are reported as missing.
                GameObject target = Engine.Find(argument);
                if (target == null)
                {
                    Console.WriteLine("nothing active is named " + argument);
                }
                else
                {
                    Engine.Press(target);
                }
                break;
            case "click":
                Engine.Press(null);
                break;
            case "swipe":
                Engine.Finger(TouchPhase.Began, new Vector2(400f, 800f));
                Engine.Finger(TouchPhase.Moved, new Vector2(400f, 600f));
                break;
            // An unparsable number fails the guard and falls to the usage text; the invariant
            // culture makes "0.5" parse in any locale, and Run turns it into 30 frames.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                Engine.Run(seconds);
                break;
            case "show":
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.transform.parent == null)
                    {
                        Show(go.transform, "");
                    }
                }
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: tap NAME, click, swipe, wait SECONDS, show");
                break;
        }
    }

    private static void Show(Transform transform, string indent)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return;
        }
        TextMesh text = go.GetComponent<TextMesh>();
        Animator animator = go.GetComponent<Animator>();
        Console.WriteLine(indent + go.name + (text != null ? " \"" + text.text + "\"" : "") + (animator != null ? " [" + animator.state + "]" : ""));
        foreach (Transform child in transform)
        {
            Show(child, indent + "  ");
        }
    }
}
