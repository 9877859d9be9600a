/*
 * Drives the program end to end by sending text commands to Program.Run and then reading the
 * resulting scene back through GameObject.Find. Each test begins from the scene that Program.Build
 * creates. It then presses toolbar buttons, clicks, types, drags and waits, and checks nodes,
 * arrows, colours and the log text. Test parallelization is turned off because every test acts on
 * the same global scene.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the program, played through the example's scene as a player would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test runs against a freshly built
    /// scene.
    /// </summary>
    public JobTests() => Program.Build();

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // An empty reply means the command was accepted; any other text fails the test and
            // shows that text.
            Assert.Equal("", Program.Run(command));
        }
    }

    /// <summary>
    /// Nodes and arrows are found as children of the objects named "Nodes" and "Arrows". Their
    /// child order is the order the assertions compare, such as node1 before node2.
    /// </summary>
    static Node[] Nodes => GameObject.Find("Nodes").GetComponentsInChildren<Node>();
    static ArrowPath[] Arrows => GameObject.Find("Arrows").GetComponentsInChildren<ArrowPath>();
    /// <summary>
    /// Single throws when the name is missing or appears twice, so it also checks renames and
    /// deletions.
    /// </summary>
    static Node NodeNamed(string name) => Nodes.Single(n => n.Name == name);
    static string Log => GameObject.Find("Content").GetComponent<TMP_Text>().text;
    static Color Colour(string name) => GameObject.Find(name).GetComponent<Image>().color;
    static Color Colour(Component component) => component.GetComponent<Image>().color;
    /// <summary>
    /// Adding (960, 540) to the transform position gives the same coordinates the click commands
    /// use. For example, a node added with "click 500 700" reads back as (500, 700).
    /// </summary>
    static Vector2 ScreenPoint(Component component) => (Vector2)component.transform.position + new Vector2(960, 540);

    // node1 (S) at 200,500, node2 (A) at 500,750, node3 (B) at 500,250, node4 (T) at 800,500;
    // S->A 1, S->B 3, S->T 10, A->T 8, B->T 3; h(A) 6, h(B) 2; S is the start, T the target.
    static void BuildSearchGraph()
    {
        // Each arrow cost is typed at the midpoint of its two nodes; S (200,500) and A (500,750)
        // give 350,625. Each h value is typed 14 below its node, so A at y 750 is edited at y 736.
        Do("press AddNode", "click 200 500", "click 500 750", "click 500 250", "click 800 500",
            "press Connect", "click 200 500", "click 500 750", "click 200 500", "click 500 250", "click 200 500", "click 800 500",
            "click 500 750", "click 800 500", "click 500 250", "click 800 500",
            "type 350 625 1", "type 350 375 3", "type 500 500 10", "type 650 625 8", "type 650 375 3",
            "type 500 736 6", "type 500 236 2",
            "press StartNode", "click 200 500", "press TargetNode", "click 800 500");
    }

    [Fact]
    public void AddNodePlacesNamedNodesWhereClicked()
    {
        // AddNode stays active after it is pressed, so both clicks add a node.
        Do("press AddNode", "click 200 500", "click 500 700");
        Assert.Equal(new[] { "node1", "node2" }, Nodes.Select(n => n.Name));
        Assert.Equal(new Vector2(500, 700), ScreenPoint(NodeNamed("node2")));
    }

    [Fact]
    public void AddNodeKeepsNodesInsideTheAreaAndRestartsNamingOnceEmpty()
    {
        // A click at 5,970 is pulled inside the area to 30,950. The second click there lands on
        // that node, so no second node is added.
        Do("press AddNode", "click 5 970", "click 5 970");
        Assert.Equal(new Vector2(30, 950), ScreenPoint(NodeNamed("node1")));
        Assert.Single(Nodes);
        // After ClearAll empties the graph, the next node is named node1 again.
        Do("click 500 500", "press ClearAll", "press AddNode", "click 300 300");
        Assert.Equal("node1", Assert.Single(Nodes).Name);
    }

    [Fact]
    public void ConnectDrawsAnArrowFromTheFirstNodeToTheSecond()
    {
        Do("press AddNode", "click 200 500", "click 500 500", "press Connect", "click 200 500");
        Assert.Equal(Node.defaultNodeColor.HighLight(Node.HighLightValue), Colour(NodeNamed("node1")));
        Do("click 500 500");
        ArrowPath arrow = Assert.Single(Arrows);
        Assert.Equal((NodeNamed("node1"), NodeNamed("node2")), (arrow.StartNode, arrow.EndNode));
        // The arrow's length is the 300 units between x 200 and x 500, and a rotation of -90
        // points it to the right.
        Assert.Equal(300, ((RectTransform)arrow.transform).rect.height, 3);
        Assert.Equal(-90, arrow.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ConnectRefusesASelfLoopAndASecondArrowForTheSameEdge()
    {
        // Clicks are read in pairs: (1,1) is a refused self-loop, (1,2) connects, (1,2) again is a
        // refused duplicate, and (2,1) connects. An arrow in the opposite direction therefore
        // counts as a separate edge.
        Do("press AddNode", "click 200 500", "click 500 500", "press Connect",
            "click 200 500", "click 200 500", "click 200 500", "click 500 500",
            "click 200 500", "click 500 500", "click 500 500", "click 200 500");
        Assert.Equal(new[] { "node1>node2", "node2>node1" }, Arrows.Select(a => a.StartNode.Name + ">" + a.EndNode.Name).OrderBy(s => s));
    }

    [Fact]
    public void StartAndTargetAreMarkedAndNeverShareANode()
    {
        Do("press AddNode", "click 200 500", "click 500 500", "press StartNode", "click 200 500", "press TargetNode", "click 500 500");
        Assert.Equal((Color.red, Color.blue), (Colour(NodeNamed("node1")), Colour(NodeNamed("node2"))));
        // With TargetNode still active, clicking the start node moves the target onto it and
        // clears the start. Find then logs "Node missing!".
        Do("click 200 500", "press Find");
        Assert.Equal((Color.blue, Node.defaultNodeColor), (Colour(NodeNamed("node1")), Colour(NodeNamed("node2"))));
        // Making node1 the start again clears the target it held, so a second "Node missing!" is
        // logged.
        Do("press StartNode", "click 200 500", "press Find");
        Assert.Equal(Color.red, Colour(NodeNamed("node1")));
        Assert.Equal(2, Regex.Matches(Log, "Node missing!").Count);
    }

    [Fact]
    public void DeleteRemovesANodeWithItsArrowsOrAnArrowAlone()
    {
        // The click at 650,500 is the midpoint of the node2>node3 arrow, so only that arrow is
        // deleted.
        Do("press AddNode", "click 200 500", "click 500 500", "click 800 500",
            "press Connect", "click 200 500", "click 500 500", "click 500 500", "click 800 500",
            "press DeleteNode", "click 650 500");
        Assert.Equal("node1", Assert.Single(Arrows).StartNode.Name);
        // Deleting node1 also removes its arrow, and the remaining nodes keep their numbered
        // names.
        Do("click 200 500");
        Assert.Equal(new[] { "node2", "node3" }, Nodes.Select(n => n.Name));
        Assert.Empty(Arrows);
        Do("press Connect", "click 500 500", "click 800 500");
        Assert.Single(Arrows);
    }

    [Fact]
    public void EditingTakesDigitsForCostAndHAndRenamesNodes()
    {
        Do("press AddNode", "click 200 500", "press Connect", "click 200 500", "press AddNode", "click 500 500",
            "press Connect", "click 200 500", "click 500 500",
            "type 350 500 a1 b2", "type 200 486 x7", "type 200 514 Home");
        Assert.Equal(12, Assert.Single(Arrows).Cost);
        Assert.Equal(7, NodeNamed("Home").h);
        // An empty field reads back as zero.
        Do("type 350 500", "type 200 486");
        Assert.Equal((0f, 0f), (Assert.Single(Arrows).Cost, NodeNamed("Home").h));
    }

    [Fact]
    public void DragMovesANodeWithinTheAreaAndItsArrowsFollow()
    {
        Do("press AddNode", "click 200 500", "click 500 500", "press Connect", "click 200 500", "click 500 500",
            "drag 500 500 200 900");
        Assert.Equal(new Vector2(200, 900), ScreenPoint(NodeNamed("node2")));
        ArrowPath arrow = Assert.Single(Arrows);
        Assert.Equal(400, ((RectTransform)arrow.transform).rect.height, 3);
        Assert.Equal(new Vector2(200, 700), ScreenPoint(arrow.GetComponentInChildren<TMP_InputField>()));
        // A drag far outside the area is clamped to 1890,30.
        Do("drag 200 900 5000 -500");
        Assert.Equal(new Vector2(1890, 30), ScreenPoint(NodeNamed("node2")));
    }

    [Fact]
    public void AlgorithmAndDelayAreChosen()
    {
        BuildSearchGraph();
        // The field at 1740,1010 sets a one-second delay. After 1.9 seconds the numbered row " 1"
        // has not yet appeared.
        Do("select Algorithm 3", "type 1740 1010 1", "press Find", "wait 1.9");
        Assert.Contains("Breath-first search", Log);
        Assert.DoesNotContain(" 1   ", Log);
        // The delay field accepts "abc" without an error. The second Find cancels the run, so no
        // path is printed.
        Do("type 1740 1010 abc", "press Find", "press Find", "wait 1.9");
        Assert.DoesNotContain("Path: ", Log);
    }

    [Theory]
    [InlineData(0, "node1 node2 node3 node4", "node1 ==> node3 ==> node4", "Cost: 6<")]
    [InlineData(1, "node1 node3 node4", "node1 ==> node3 ==> node4", "Cost: 6<")]
    [InlineData(2, "node1 node4", "node1 ==> node4", "Cost: 10<")]
    [InlineData(3, "node1 node2 node3 node4", "node1 ==> node4", "Cost: 10<")]
    public void EachAlgorithmExpandsFindsAndCostsItsOwnWay(int algorithm, string expanded, string path, string cost)
    {
        BuildSearchGraph();
        Do("select Algorithm " + algorithm, "press Find", "wait 1");
        // Expansion order is read from the log rows that start with a space, a positive number and
        // a name. On this graph S>B>T costs 3+3=6, S>A>T costs 1+8=9 and S>T costs 10.
        Assert.Equal(expanded, string.Join(" ", Regex.Matches(Log, @"^ [1-9]\d* +(node\d)", RegexOptions.Multiline).Select(m => m.Groups[1].Value)));
        Assert.Contains(">" + path + "</color></b>", Log);
        Assert.Contains(cost, Log);
    }

    [Fact]
    public void FindKeepsAQueuedNodeWhoseKeyTiesWithABetterRoutesOldOne()
    {
        // S->X 5, S->Y 5, S->Z 1, Z->Y 1, X->T 1: the cheaper route to Y must not drop X from the queue.
        Do("press AddNode", "click 200 500", "click 500 800", "click 500 500", "click 500 200", "click 800 800",
            "press Connect", "click 200 500", "click 500 800", "click 200 500", "click 500 500", "click 200 500", "click 500 200",
            "click 500 200", "click 500 500", "click 500 800", "click 800 800",
            "type 350 650 5", "type 350 500 5", "type 350 350 1", "type 500 350 1", "type 650 800 1",
            "press StartNode", "click 200 500", "press TargetNode", "click 800 800", "press Find", "wait 1");
        // Y is first queued at 5 and then reached through Z for 2. X, queued at 5, must still
        // expand to reach T, giving a cost of 6.
        Assert.Contains(">node1 ==> node2 ==> node5</color></b>", Log);
    }

    [Fact]
    public void FindColoursTheSearchAndThePathAndLocksTheCanvas()
    {
        BuildSearchGraph();
        // While the search runs, the AddNode click is ignored, so four nodes remain.
        Do("press Find", "press AddNode", "click 900 900", "wait 1");
        Assert.Equal(4, Nodes.Length);
        Assert.Equal(Node.visitedNodeColor, Colour(NodeNamed("node2")));
        Assert.Equal(new[] { "node1>node3", "node3>node4" },
            Arrows.Where(a => Colour(a).Equals(Color.magenta)).Select(a => a.StartNode.Name + ">" + a.EndNode.Name).OrderBy(s => s));
        // The log records node2 as reached from node1 with the value 1.
        Assert.Contains("node2<size=18>node1</size>(1)", Log);
        Do("click 900 900");
        Assert.Equal(5, Nodes.Length);
    }

    [Fact]
    public void FindReportsAnUnreachableTargetAndSkipsEdgesOfInfiniteCost()
    {
        // The only arrow runs from node1 to node2, so a search from node2 to node1 cannot reach
        // the target.
        Do("press AddNode", "click 200 500", "click 500 500", "press Connect", "click 200 500", "click 500 500",
            "press StartNode", "click 500 500", "press TargetNode", "click 200 500", "press Find", "wait 0.5");
        Assert.Contains("404 not found", Log);
        Do("press StartNode", "click 200 500", "press TargetNode", "click 500 500", "press Find", "wait 0.5");
        // The arrow's cost was never typed, so the path costs 0.
        Assert.Contains("Cost: 0<", Log);
        // Forty nines exceed the float range and become infinity, and that edge is then skipped.
        Do("type 350 500 " + new string('9', 40), "press Find", "wait 0.5");
        Assert.Equal(2, Regex.Matches(Log, "404 not found").Count);
    }

    [Fact]
    public void FindAgainCancelsTheSearch()
    {
        BuildSearchGraph();
        // The second Find cancels the search, and the canvas accepts a new node straight away.
        Do("type 1740 1010 1", "press Find", "press Find", "press AddNode", "click 900 900", "wait 8");
        Assert.Contains("Cancel", Log);
        Assert.DoesNotContain("Path: ", Log);
        Assert.Equal(5, Nodes.Length);
    }

    [Fact]
    public void ClearClearAllAndClearHistory()
    {
        BuildSearchGraph();
        // ClearHistory resets search colours and magenta arrows but keeps the start, the target
        // and all arrows.
        Do("press Find", "wait 1", "press ClearHistory");
        Assert.Equal(new[] { Color.red, Node.defaultNodeColor, Node.defaultNodeColor, Color.blue }, Nodes.Select(Colour));
        Assert.DoesNotContain(Arrows, a => Colour(a).Equals(Color.magenta));
        // Clear removes the arrows, and ClearAll then removes the nodes.
        Do("press Find", "wait 1", "press Clear");
        Assert.Empty(Arrows);
        Assert.Equal(Node.defaultNodeColor, Colour(NodeNamed("node2")));
        Do("press ClearAll");
        Assert.Empty(Nodes);
    }

    [Fact]
    public void LogWindowClosesClearsZoomsAndToggles()
    {
        Do("press Find", "press Zoom");
        RectTransform log = GameObject.Find("Log").GetComponent<RectTransform>();
        // Zoom switches between full size 1920x980 at 960,490 and 560x700 at 1620,420.
        Assert.Equal((new Vector2(960, 490), new Vector2(1920, 980)), (ScreenPoint(log), log.sizeDelta));
        Do("press Zoom");
        Assert.Equal((new Vector2(1620, 420), new Vector2(560, 700)), (ScreenPoint(log), log.sizeDelta));
        Do("press ClearLog");
        Assert.Equal("", Log);
        Do("press Close");
        // GameObject.Find returns only active objects, so null here means Close has hidden the
        // log.
        Assert.Null(GameObject.Find("Log"));
        Do("press LogToggle");
        Assert.NotNull(GameObject.Find("Log"));
        Do("press LogToggle");
        Assert.Null(GameObject.Find("Log"));
    }

    [Fact]
    public void ToolbarKeepsTheLastButtonPressed()
    {
        // Only the button pressed last keeps its pressed colour as its normal colour; the earlier
        // one goes back to white.
        Do("press AddNode", "press DeleteNode");
        Color pressed = GameObject.Find("AddNode").GetComponent<Button>().colors.pressedColor;
        Assert.Equal((Color.white, pressed), (GameObject.Find("AddNode").GetComponent<Button>().colors.normalColor,
            GameObject.Find("DeleteNode").GetComponent<Button>().colors.normalColor));
    }

    [Fact]
    public void LegendShowsTheNodeColours()
    {
        Assert.Equal(new[] { Color.red, Color.blue, Node.queueNodeColor, Node.visitedNodeColor, Node.defaultNodeColor },
            new[] { "StartSwatch", "TargetSwatch", "QueuedSwatch", "VisitedSwatch", "DefaultSwatch" }.Select(Colour));
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAsksForASelection()
    {
        // With no selection made, the sample shows an error message.
        Do("press ShowValues");
        Assert.Equal("Error: Please make a selection", GameObject.Find("SampleText").GetComponent<TMP_Text>().text);
        Do("select DropdownA 2", "select DropdownB 1", "press ShowValues");
        Assert.Equal("Selected values:\n2 - 1", GameObject.Find("SampleText").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        Do("press Exit");
        Assert.True(Application.quitting);
    }
}
