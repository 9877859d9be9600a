/*
 * Single shared holder of the current tool, mode and algorithm, the step delay, and the pixel
 * conversion factors used by nodes and arrows. It forwards panel actions to the GraphWindow that
 * registers itself as Content, and starts or stops that window's search coroutine.
 */
using System.Collections;
using UnityEngine;

public class Manager : Singleton<Manager>
{
    public float AnimationDuration { get; private set; }
    public GraphWindow Content { get; set; }
    public Mode CurMode { get; set; }
    public Tool CurTool { get; set; }
    public Algorithm CurAlgorithm { get; set; }
    IEnumerator Animation;

    public float WorldToPixels
    {
        get
        {
            // Pixels per world unit for an orthographic camera: a 1080-pixel-high screen with size
            // 5 gives 108.
            return Screen.height / 2f / Camera.main.orthographicSize;
        }
    }

    public float ConvertResolution { get; private set; }

    /// <summary>
    /// If the text does not parse, the 1f default is kept.
    /// </summary>
    public void SetAnimationDuration (string text)
    {
        float result;
        if (!float.TryParse(text, out result))
        {
            result = 1f;
        }
        AnimationDuration = result;
    }

    public void Start()
    {
        // Ratio of the monitor resolution's diagonal to the window's diagonal; a 1920x1080 monitor
        // with a 960x540 window gives 2.
        ConvertResolution = (Mathf.Sqrt(Mathf.Pow(Screen.currentResolution.width, 2) + Mathf.Pow(Screen.currentResolution.height, 2)) /
            Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2)));
        CurTool = Tool.None;
    }

    public void ClearContent()
    {
        Content.Clear();
    }
    public void ResetContent()
    {
        Content.ClearAll();
    }

    public void ClearHistory()
    {
        Content.SetDefaultAll();
    }

    public void StartOrStopFinding()
    {
        if (Content.IsLocked)
        {
            // The stored enumerator is the one that was started, so StopCoroutine halts that same
            // run.
            StopCoroutine(Animation);
            Content.CancelFinding();
        }
        else
        {
            Animation = Content.FindPath(CurAlgorithm);
            StartCoroutine(Animation);
        }
    }
}
