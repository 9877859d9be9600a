/*
 * Parameterless or single-argument handlers that forward UI actions to the Manager singleton. They
 * choose the current tool or algorithm, toggle windows, set the animation duration, start or stop
 * the search, clear content or history, and quit. This class keeps no state, and every handler
 * except the window toggle and quit reads Manager.Instance.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class UIFunction : MonoBehaviour
{
    public void None()
    {
        Manager.Instance.CurTool = Tool.None;
    }
    public void AddNode()
    {
        Manager.Instance.CurTool = Tool.AddNode;
    }
    public void DeleteNode()
    {
        Manager.Instance.CurTool = Tool.DeleteNode;
    }
    public void SetStartNode()
    {
        Manager.Instance.CurTool = Tool.StartNode;
    }
    public void SetTargetNode()
    {
        Manager.Instance.CurTool = Tool.TargetNode;
    }
    public void SetOtherNode()
    {
        Manager.Instance.CurTool = Tool.OtherNode;
    }
    public void SetAlgorithm(TMP_Dropdown dropdown)
    {
        // The dropdown index is cast straight to Algorithm, so the option order must match the
        // enum's underlying values.
        Manager.Instance.CurAlgorithm = (Algorithm)dropdown.value;
    }

    public void HideOrShowWindow(GameObject window)
    {
        // This flips the window's own active flag, so a window under an inactive parent still
        // changes its own state.
        window.SetActive(!window.activeSelf);
    }
    public void ChangeAnimationDuration(TMP_InputField input)
    {
        // The raw input string is passed on without any parsing here.
        Manager.Instance.SetAnimationDuration(input.text);
    }
    public void FindingAction()
    {
        Manager.Instance.StartOrStopFinding();
    }
    public void Clear()
    {
        Manager.Instance.ClearContent();
    }
    public void ClearAll()
    {
        Manager.Instance.ResetContent();
    }
    public void ClearHistory()
    {
        Manager.Instance.ClearHistory();
    }
    public void Exit()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }

}
