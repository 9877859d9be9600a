/*
 * Makes the child buttons act as a one-of-many group. The clicked button keeps its pressed color
 * as its normal color, and the one chosen before goes back to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeTool : MonoBehaviour
{
    private Button preBt;
    private Color normal = Color.white;

    public void Start()
    {
        Button[] bts = GetComponentsInChildren<Button>();
        foreach (Button bt in bts)
        {
            bt.onClick.AddListener(() =>
            {
                SetCurrentButton(bt);
            });

            bt.ChangeNormalColor(normal);
        }
    }

    public void SetCurrentButton(Button bt)
    {
        bt.ChangeNormalColor(bt.colors.pressedColor);
        if (preBt != null && preBt != bt)
        {
            preBt.ChangeNormalColor(normal);
        }
        preBt = bt;
    }
}
