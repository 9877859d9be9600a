/*
 * Draws a directed edge as a UI image stretched from one node to another, with an input field that
 * holds the edge cost. Init registers the arrow with both end nodes, and their drag events then
 * call ChangePosAndRot to keep it attached. DestroyPath undoes that registration before destroying
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ArrowPath : MonoBehaviour
{
    public Node StartNode { get; private set; }
    public Node EndNode { get; private set; }
    private Image bg;
    private TMP_InputField inputField;

    private static readonly Color normalColor = Color.black.ChangeAlpha(0.6f);
    private static readonly Color highLightColor = Color.magenta;
    public float Cost
    {
        get
        {
            float cost;
            // Empty text leaves cost at its default of 0, so a blank field is a free edge. Any
            // other text that does not parse gives infinity, which the search skips as no edge.
            if (float.TryParse(inputField.text, out cost) || inputField.text.Equals(""))
            {
                return cost;
            }
            else
            {
                return Mathf.Infinity;
            }
        }
    }

    public void Start()
    {
        bg = GetComponent<Image>();
        bg.color = normalColor;
    }

    public void Init(GameObject parent, Node st, Node en)
    {
        transform.SetParent(parent.transform);
        transform.localScale = Vector3.one;
        StartNode = st;
        EndNode = en;
        StartNode.AddPath(this);
        EndNode.AddPath(this);
        inputField = GetComponentInChildren<TMP_InputField>();
        ChangePosAndRot();
    }

    public void HighLightPath ()
    {
        bg.color = highLightColor;
    }

    public void NormalPath()
    {
        bg.color = normalColor;
    }

    public void ChangePosAndRot()
    {
        transform.position = StartNode.transform.position;
        Vector2 start = new Vector2(StartNode.PositionX, StartNode.PositionY);
        Vector2 end = new Vector2(EndNode.PositionX, EndNode.PositionY);
        // The height is the pixel distance between the two node centers, scaled by
        // ConvertResolution into rect units.
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(
            axis: RectTransform.Axis.Vertical,
            size: Vector2.Distance(start, end) * Singleton<Manager>.Instance.ConvertResolution
        );
        // Turns the image's up axis onto the start-to-end direction, so an end node straight to
        // the right gives -90.
        transform.eulerAngles = new Vector3(0, 0, z: Vector2.SignedAngle(Vector2.up, end - start));
        // Keeps the cost text upright whatever the arrow's angle.
        inputField.transform.eulerAngles = Vector3.zero;
    }

    public void DestroyPath()
    {
        StartNode.RemovePath(this);
        EndNode.RemovePath(this);
        Destroy(gameObject);
    }

}
