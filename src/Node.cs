/*
 * A draggable graph vertex that shows its role by color and holds two text fields: a name and a
 * heuristic h. It keeps every arrow touching it, both leaving and arriving, and while it is
 * dragged its Listener event calls each arrow's ChangePosAndRot. GetCost and Connect look only at
 * arrows whose end is the given node, so they act on edges leaving this one. Position is stored in
 * world units but handled in pixels, and FixedPosition clamps it inside the parent element.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Node : UIElement,IDragHandler
{
    public static readonly float HighLightValue = 0.4f;
    public static readonly float LowLightValue = 0.25f;
    public static readonly Color startNodeColor = Color.red;
    /// <summary>
    /// HighLight adds 0.4 to each channel, so red becomes (1, 0.4, 0.4).
    /// </summary>
    public static readonly Color startNodeColorHL = Color.red.HighLight(HighLightValue);
    public static readonly Color targetNodeColor = Color.blue;
    public static readonly Color targetNodeColorHL = Color.blue.HighLight(HighLightValue);
    public static readonly Color visitedNodeColor = new Color(0f, 0.6f, 0.6f);
    public static readonly Color queueNodeColor = new Color(0f, 1f, 1f);
    public static readonly Color defaultNodeColor = new Color(0.8f, 0.8f, 0.8f);

    protected LinkedList<ArrowPath> arrowPaths = new LinkedList<ArrowPath>();
    private NodeType type;
    protected Color defaultColor;
    protected Image bg;
    private TMPro.TMP_InputField nameField;
    private TMPro.TMP_InputField hField;

    public NodeType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
            ResetColor();
        }
    }


    public float h
    {
        get
        {
            float heuristic;
            // As with ArrowPath.Cost, empty text gives 0 and non-numeric text gives infinity.
            if (float.TryParse(hField.text, out heuristic) || hField.text.Equals(""))
            {
                return heuristic;
            }
            else
            {
                return Mathf.Infinity;
            }
        }
    }

    public string Name
    {
        get
        {
            return nameField.text;
        }
        set
        {
            nameField.text = value;
        }
    }
    public override void Awake()
    {
        base.Awake();
        nameField = GetComponentInChildren<TMPro.TMP_InputField>();
        // The first input field in the hierarchy is the name and the last is h; with only one
        // field, both refer to it.
        hField = GetComponentsInChildren<TMPro.TMP_InputField>().Last();
        bg = GetComponent<Image>();
        // The chained assignment sets both the image and the color that Default falls back to.
        defaultColor = bg.color = defaultNodeColor;
    }

    public void OnDrag(PointerEventData eventData)
    {
        FixedPosition(eventData.position);
        Listener?.Invoke();
    }

    public void AddPath(ArrowPath path)
    {
        // Listener is created in UIElement.Awake, so AddPath needs Awake to have run first.
        Listener.AddListener(path.ChangePosAndRot);
        arrowPaths.AddFirst(path);
    }

    public float GetCost(Node target)
    {
        foreach (ArrowPath p in arrowPaths)
        {
            if (p.EndNode.Equals(target))
            {
                return p.Cost;
            }
        }
        // No arrow to the target means no edge, which is reported as infinite cost.
        return Mathf.Infinity;
    }

    public void Connect(Node target)
    {
        foreach (ArrowPath p in arrowPaths)
        {
            if (p.EndNode.Equals(target))
            {
                p.HighLightPath();
                break;
            }
        }
    }

    public void RemovePath(ArrowPath path)
    {
        Listener.RemoveListener(path.ChangePosAndRot);
        arrowPaths.Remove(path);
    }
    public void ResetNode()
    {
        Type = NodeType.Default;
        foreach (ArrowPath p in arrowPaths)
        {
            p.NormalPath();
        }
    }

    public void DestroyNode()
    {
        // DestroyPath calls RemovePath on this node, which shrinks the list, so the loop ends once
        // every arrow is gone.
        while (arrowPaths.Count > 0)
        {
            arrowPaths.Last.Value.DestroyPath();
        }
        arrowPaths = null;
        Destroy(gameObject);
    }

    public void ResetColor()
    {
        switch (Type)
        {
            case NodeType.StartNode:
                bg.color = startNodeColor;
                break;
            case NodeType.TargetNode:
                bg.color = targetNodeColor;
                break;
            case NodeType.VisitedNode:
                bg.color = visitedNodeColor;
                break;
            case NodeType.QueueNode:
                bg.color = queueNodeColor;
                break;
            default:
                bg.color = defaultColor;
                break;
        }
    }

    public void SetColor(Color color)
    {
        bg.color = color;
    }

    public void HighLight()
    {
        // Works from the current color, so repeated calls build up until ResetColor restores the
        // type color; alpha becomes 1.
        SetColor(bg.color.HighLight(HighLightValue));
    }

    public void LowLight()
    {
        SetColor(bg.color.LowLight(LowLightValue));
    }

    public void SetPosition(Vector2 pos)
    {
        SetPosition(pos.x, pos.y);
    }

    public void SetPosition(float x, float y)
    {
        // Pixel coordinates become world units, and z is kept.
        transform.position = new Vector3(x / WorldToPixels, y / WorldToPixels, transform.position.z);
    }

    public void FixedPosition(float x, float y, bool isMousePosition = true)
    {
        if (isMousePosition)
        {
            // Mouse positions count from the bottom-left corner, so they are shifted to count from
            // the screen center.
            x -= Screen.width / 2;
            y -= Screen.height / 2;
        }
        // This is the room left in the parent on each side, converted from rect units to pixels. A
        // parent 800 wide, a node 100 wide and ConvertResolution 2 give 175 pixels.
        float limitDistance_X = ConvertDistance((Parent.Width - Width) / 2);
        float limitDistance_Y = ConvertDistance((Parent.Height - Height) / 2);
        if (x < Parent.PositionX - limitDistance_X)
        {
            x = Parent.PositionX - limitDistance_X;
        }
        else if (x > Parent.PositionX + limitDistance_X)
        {
            x = Parent.PositionX + limitDistance_X;
        }
        if (y < Parent.PositionY - limitDistance_Y)
        {
            y = Parent.PositionY - limitDistance_Y;
        }
        else if (y > Parent.PositionY + limitDistance_Y)
        {
            y = Parent.PositionY + limitDistance_Y;
        }
        SetPosition(x, y);
    }

    public float ConvertDistance (float distance)
    {
        return distance / Singleton<Manager>.Instance.ConvertResolution;
    }
    public void FixedPosition(Vector2 pos, bool isMousePosition = true)
    {
        FixedPosition(pos.x, pos.y, isMousePosition);
    }

    public void Init(GameObject parent, Vector2 pos)
    {
        Init(parent, pos.x, pos.y);
    }

    public void Init(GameObject parent, float x, float y)
    {
        Parent = parent.GetComponent<UIElement>();
        transform.SetParent(Parent.transform);
        // Scale is reset after reparenting so the node's size follows the parent's scale.
        transform.localScale = Vector3.one;
        // The given point is treated as a mouse position and clamped into the parent.
        FixedPosition(x, y);
    }
}
