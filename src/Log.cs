/*
 * Scrolling text panel that receives the search log. UpdateText appends a line and scrolls to the
 * bottom. Its buttons hide the panel, clear its text, or toggle it between its own size and
 * position and those of the main window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Log : MonoBehaviour
{
    [SerializeField] Button closeBt;
    [SerializeField] Button clearBt;
    [SerializeField] Button zoomBt;
    [SerializeField] GameObject mainWindow;
    [SerializeField] TextMeshProUGUI content;
    private bool isZoom;
    private Vector3 defaultPos;
    private Vector2 defaultSize;
    RectTransform rec;
    public float FontSize
    {
        get
        {
            return content.fontSize;
        }
    }
    public void Awake()
    {
        rec = GetComponent<Image>().rectTransform;
        closeBt?
            .onClick
            .AddListener(
            () =>
            {
                gameObject.SetActive(false);
            }
        );
        clearBt?
            .onClick
            .AddListener(
            () =>
            {
                content.text = "";
            }
        );
        zoomBt?
            .onClick
            .AddListener(Zoom);
    }
    public void Start()
    {
        // The starting position and size are saved so Minimize can restore them after a zoom.
        defaultPos = transform.position;
        defaultSize = rec.sizeDelta;
    }

    public void OnEnable()
    {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
    }
    public void UpdateText(string text)
    {
        content.text += "\n" + text;
        // A vertical normalized position of 0 is the bottom, so the newest line stays in view.
        GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
    }

    public void Zoom()
    {
        // isZoom starts false, so the first press maximizes.
        isZoom = !isZoom;
        if (isZoom)
        {
            Maximize();
        }
        else
        {
            Minimize();
        }
    }

    private void Maximize()
    {
        transform.position = mainWindow.transform.position;
        rec.sizeDelta = mainWindow.GetComponent<Image>().rectTransform.sizeDelta;
    }

    private void Minimize()
    {
        transform.position = defaultPos;
        rec.sizeDelta = defaultSize;
    }


}
