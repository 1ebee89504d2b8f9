/*
 * Log takes a tag and text and discards both, so every logging call produces no output.
 */
using UnityEngine;

public class LSDebug
{
    public static void Log(string tag, string text)
    {
    }
}
