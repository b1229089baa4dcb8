using System.IO;
using UnityEngine;

/// <summary>
/// Takes snapshots of the screen.
/// </summary>
public class Socials : MonoBehaviour
{
    public static Socials instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Writes a snapshot of the screen to snapshot.png under Application.persistentDataPath.
    /// </summary>
    public void TakeSnap()
    {
        string path = Path.Combine(Application.persistentDataPath, "snapshot.png");
        ScreenCapture.CaptureScreenshot(path);
        Debug.Log("Snapshot " + path);
    }
}
