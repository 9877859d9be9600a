// The example: builds in code the scene that Unity's scene file would hold, then plays it as a
// player would, turning one typed command a line into clicks, drags, typing and time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Main feeds standard input to Run; Build must come first, since every command needs the scene and
/// camera it makes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Build();
        string line;
        // Stops at end of input, or once Application.Quit has set quitting, checked before each
        // read.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // Write, not WriteLine: Run returns an empty string for every command but show, and
            // its other outputs already end in a newline.
            Console.Write(Run(line));
        }
    }

    /// <summary>
    /// The scene, on a 1920x1080 screen where one world unit is one pixel; the positions given
    /// are the centres' offsets from their parent's centre.
    /// </summary>
    public static void Build()
    {
        Engine.Clear();
        Screen.width = 1920;
        Screen.height = 1080;
        Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
        // The camera must exist before the first Make, whose SetParent reads positions through
        // Camera.main; 540 gives 1080 / 2 / 540 = 1 pixel per unit.
        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 540;
        // Built inactive and woken at once, as a scene loads.
        GameObject canvas = new GameObject("Canvas");
        // While the canvas is inactive, AddComponent wakes nothing, so the fields filled by Set
        // below are in place before any Awake or OnEnable runs.
        canvas.SetActive(false);
        Make("Manager", canvas).AddComponent<Manager>();
        UIFunction ui = Make("UIFunction", canvas).AddComponent<UIFunction>();

        // Centred 50 below the middle and 980 high, it spans from the bottom edge to 440 above the
        // centre, leaving the top 100 pixels free.
        GameObject window = Make("GraphWindow", canvas, 0, -50, 1920, 980, true);
        GraphWindow graphWindow = window.AddComponent<GraphWindow>();
        Set(graphWindow, "arrows", Make("Arrows", window, 0, 0, 1920, 980));
        GameObject nodes = Make("Nodes", window, 0, 0, 1920, 980);
        nodes.AddComponent<UIElement>();
        Set(graphWindow, "nodes", nodes);

        // The templates are kept out of the scene, as prefabs are.
        GameObject templates = Make("Templates", canvas);
        // Inactive, so the Node and ArrowPath here never wake; a clone from Instantiate becomes a
        // root with the template's own active flag, true, and so wakes.
        templates.SetActive(false);
        TMP_DigitValidator digits = new TMP_DigitValidator();
        GameObject node = Make("Node", templates, 0, 0, 60, 60, true);
        node.tag = "Element";
        Make("Name", node, 0, 14, 56, 24, true).AddComponent<TMP_InputField>();
        Make("H", node, 0, -14, 56, 24, true).AddComponent<TMP_InputField>().inputValidator = digits;
        Set(graphWindow, "nodeTemplate", node.AddComponent<Node>());
        GameObject arrow = Make("Arrow", templates, 0, 0, 10, 100, true);
        arrow.tag = "Element";
        // With the pivot at the middle of the bottom edge, the arrow's position is its tail, and
        // turning it swings its 100-pixel length about that end.
        arrow.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
        Make("Cost", arrow, 0, 0, 48, 24, true).AddComponent<TMP_InputField>().inputValidator = digits;
        Set(graphWindow, "arrowTemplate", arrow.AddComponent<ArrowPath>());

        GameObject log = Make("Log", canvas, 660, -120, 560, 700, true);
        log.AddComponent<ScrollRect>();
        TextMeshProUGUI content = Make("Content", log, 0, -20, 540, 640).AddComponent<TextMeshProUGUI>();
        content.fontSize = 24;
        Log logWindow = log.AddComponent<Log>();
        Set(logWindow, "closeBt", MakeButton("Close", log, 220, 325, null));
        Set(logWindow, "clearBt", MakeButton("ClearLog", log, 100, 325, null));
        Set(logWindow, "zoomBt", MakeButton("Zoom", log, -20, 325, null));
        Set(logWindow, "mainWindow", window);
        Set(logWindow, "content", content);
        Set(graphWindow, "logWindow", logWindow);

        GameObject toolbar = Make("Toolbar", canvas, -600, 490, 720, 80);
        toolbar.AddComponent<NodeTool>();
        // tools and toolNames pair by index; button i sits at -300 + 120i, so the six 100-pixel
        // buttons span -350 to 350 inside the 720-wide toolbar.
        UnityAction[] tools = { ui.None, ui.AddNode, ui.DeleteNode, ui.SetStartNode, ui.SetTargetNode, ui.SetOtherNode };
        string[] toolNames = { "None", "AddNode", "DeleteNode", "StartNode", "TargetNode", "Connect" };
        for (int i = 0; i < tools.Length; i++)
        {
            MakeButton(toolNames[i], toolbar, -300 + i * 120, 0, tools[i]);
        }
        UnityAction[] actions = { ui.FindingAction, ui.Clear, ui.ClearAll, ui.ClearHistory, () => ui.HideOrShowWindow(log), ui.Exit };
        string[] actionNames = { "Find", "Clear", "ClearAll", "ClearHistory", "LogToggle", "Exit" };
        for (int i = 0; i < actions.Length; i++)
        {
            MakeButton(actionNames[i], canvas, 60 + i * 120, 490, actions[i]);
        }
        TMP_Dropdown algorithm = Make("Algorithm", canvas, 780, 505, 200, 30, true).AddComponent<TMP_Dropdown>();
        // The listener ignores the index and passes the dropdown, so the handler reads its value;
        // the select command sets value before invoking.
        algorithm.onValueChanged.AddListener(_ => ui.SetAlgorithm(algorithm));
        TMP_InputField delay = Make("Delay", canvas, 780, 470, 200, 30, true).AddComponent<TMP_InputField>();
        delay.onEndEdit.AddListener(_ => ui.ChangeAnimationDuration(delay));

        GameObject legend = Make("Legend", canvas, -760, -490, 360, 40);
        legend.AddComponent<Note>();
        string[] swatches = { "StartSwatch", "TargetSwatch", "QueuedSwatch", "VisitedSwatch", "DefaultSwatch" };
        for (int i = 0; i < swatches.Length; i++)
        {
            Make(swatches[i], legend, -160 + i * 80, 0, 40, 40, true);
        }

        GameObject sample = Make("DropdownSample", canvas, 660, -500, 560, 60);
        DropdownSample dropdownSample = sample.AddComponent<DropdownSample>();
        Set(dropdownSample, "text", Make("SampleText", sample, -200, 0, 160, 60).AddComponent<TextMeshProUGUI>());
        Set(dropdownSample, "dropdownWithoutPlaceholder", Make("DropdownA", sample, -60, 0, 100, 30, true).AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Make("DropdownB", sample, 60, 0, 100, 30, true).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(dropdownSample, "dropdownWithPlaceholder", withPlaceholder);
        MakeButton("ShowValues", sample, 200, 0, dropdownSample.OnButtonClick);

        // Wakes every active descendant in tree order, Awake then OnEnable per component, while
        // their Starts wait for the next frame; the templates stay asleep.
        canvas.SetActive(true);
        Engine.Frame();
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float width = 0, float height = 0, bool image = false)
    {
        GameObject made = new GameObject(name);
        RectTransform rect = made.GetComponent<RectTransform>();
        rect.SetParent(parent.transform);
        // SetParent kept the world position; setting anchoredPosition afterwards makes x and y
        // offsets from the parent's centre instead.
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        // Raycast only hits objects with an Image, so this decides whether the object can take
        // clicks, and show prints its colour.
        if (image)
        {
            made.AddComponent<Image>();
        }
        return made;
    }

    static Button MakeButton(string name, GameObject parent, float x, float y, UnityAction onClick)
    {
        Button button = Make(name, parent, x, y, 100, 40, true).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // Fills a [SerializeField] field, as the scene file does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Carries out one command and runs one frame; returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // A doubled space yields an empty word, which float.Parse rejects, and a missing word
        // throws; the catch turns both into an error line.
        string[] words = line.Split(' ');
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        string printed = "";
        try
        {
            switch (words[0])
            {
                case "click":
                    Engine.Click(new Vector2(Number(1), Number(2)));
                    break;
                case "drag":
                    Engine.Drag(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)));
                    break;
                case "type":
                    // Split kept the empty words, so rejoining with single spaces restores the
                    // spacing: "type 5 5 a  b" types "a  b".
                    Engine.TypeText(new Vector2(Number(1), Number(2)), string.Join(" ", words.Skip(3)));
                    break;
                case "press":
                    // Takes the first active object of that name in drawing order; an unknown name
                    // gives null and a NullReferenceException, reported as an error.
                    GameObject.Find(words[1]).GetComponent<Button>().OnPointerClick(null);
                    break;
                case "select":
                    TMP_Dropdown dropdown = GameObject.Find(words[1]).GetComponent<TMP_Dropdown>();
                    dropdown.value = (int)Number(2);
                    dropdown.onValueChanged.Invoke(dropdown.value);
                    break;
                case "wait":
                    // Seconds times 60, truncated: wait 0.5 runs 30 frames, wait 0.01 runs none;
                    // the frame after the switch still follows.
                    for (int frames = (int)(Number(1) * Engine.FramesPerSecond); frames > 0; frames--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "show":
                    printed = Engine.Render();
                    break;
                default:
                    return "error: unknown command: " + line + "\n";
            }
            // Each handled command, show included, then advances one frame, running the Starts it
            // queued and the coroutines due by then.
            Engine.Frame();
        }
        catch (Exception e)
        {
            // Engine calls Awake, Start and the like through reflection, which wraps their
            // exceptions; InnerException recovers the original message.
            return "error: " + (e.InnerException ?? e).Message + "\n";
        }
        return printed;
    }
}
