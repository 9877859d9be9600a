/*
 * Base for positioned UI elements; it reports position in pixels from the world position and size
 * from the RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class UIElement : MonoBehaviour
{
    protected static float WorldToPixels 
    { 
        get
        {
            return Singleton<Manager>.Instance.WorldToPixels;
        }
    }

    protected UIElement Parent { get; set; }
    public UnityEvent Listener { get; protected set; }
    public float PositionX
    {
        get
        {
            // World x times pixels per unit, so with 108 pixels per unit, x = 2 gives 216.
            return transform.position.x * WorldToPixels;
        }
    }
    public float PositionY
    {
        get
        {
            return transform.position.y * WorldToPixels;
        }
    }

    public float Width
    {
        get
        {
            return (transform as RectTransform).rect.width;
        }
    }

    public float Height
    {
        get
        {
            return (transform as RectTransform).rect.height;
        }
    }
    public virtual void Awake()
    {
        // A subclass that overrides Awake must call this, or Listener stays null.
        Listener = new UnityEvent();
    }
}
