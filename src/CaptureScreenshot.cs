/*
 * Exposes inspector fields for a path, a file name and a quality level from 1 to 5, plus a private
 * counter.
 */
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
    public string path = string.Empty;
    public string fileName = "Screenshot";

    public SCQuality quality = SCQuality.LOW;
    public enum SCQuality
    {
        LOW = 1,
        MEDIUM = 2,
        GOOD = 3,
        HIGH = 4,
        FANTASTIC = 5
    };

    private int fileNo = 0;
}
