/*
 * Log writes the tag and the text through Debug.Log.
 */
using UnityEngine;

public class LSDebug
{
    public static void Log(string tag, string text)
    {
        Debug.Log(tag + " " + text);
    }
}
