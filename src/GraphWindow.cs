/*
 * Turns clicks on the graph canvas into node, arrow, start and target edits according to the
 * current tool, keeping the Graph model and the on-screen objects in step. FindPath runs as a
 * coroutine doing a best-first search whose priority depends on the chosen algorithm. It colors
 * nodes and arrows and writes each step to the log, pausing between steps. While it runs, IsLocked
 * is set, so clicks are ignored until the search ends or CancelFinding clears the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;
using System;
using Unity.VisualScripting;


public class GraphWindow : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] Node nodeTemplate;
    [SerializeField] ArrowPath arrowTemplate;
    [SerializeField] GameObject arrows;
    [SerializeField] GameObject nodes;
    [SerializeField] Log logWindow;
    string successTextColor = XColor.ToHexString(Color.cyan);
    string errorTextColor = XColor.ToHexString(Color.red);
    string warningTextColor = XColor.ToHexString(Color.yellow);
    private Graph graph;
    /// <summary>
    /// Node picked by the last click, shown highlighted; the next click uses it as the source of a
    /// new edge.
    /// </summary>
    private Node preNode;
    public bool IsLocked { get; private set; }
    private float Delay
    {
        get
        {
            return Singleton<Manager>.Instance.AnimationDuration;
        }
    }
    private int stepColumnWidth = 10;
    private int nodeColumnWidth = 25;

    private Node PreNode
    {
        get
        {
            return preNode;
        }
        set
        {
            // The old node goes back to its type's color before the new one is highlighted, so
            // this setter leaves one selection showing at most.
            preNode?.ResetColor();
            preNode = value;
            preNode?.HighLight();
        }
    }

    public void Awake()
    {
        graph = new Graph();
    }

    public void Start()
    {
        Singleton<Manager>.Instance.Content = this;
    }

    public void ClearAll()
    {
        // Deleting a node also destroys its arrows, so no separate arrow pass is needed.
        Node[] allNodes = nodes.GetComponentsInChildren<Node>();
        foreach (Node p in allNodes)
        {
            DeleteNode(p);
        }
    }

    public void Clear()
    {
        ArrowPath[] allPaths = arrows.GetComponentsInChildren<ArrowPath>();
        foreach (ArrowPath p in allPaths)
        {
            DeletePath(p);
        }
        SetDefaultAll();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsLocked)
        {
            return;
        }
        GameObject hit = DetectObject(eventData);
        Node curNode = hit?.GetComponent<Node>();
        switch (Singleton<Manager>.Instance.CurTool)
        {
            case Tool.None:
                PreNode = null;
                break;
            case Tool.AddNode:
                if (curNode == null)
                {
                    AddNode(eventData.position);
                }
                break;
            case Tool.DeleteNode:
                // A click on an arrow removes that edge. A click on a node removes the node with
                // its edges and returns, so no deleted node becomes PreNode.
                DeletePath(hit?.GetComponent<ArrowPath>());
                if(DeleteNode(curNode))
                {
                    return;
                }
                break;
            case Tool.StartNode:
                graph.SetStartNode(curNode);
                return;
            case Tool.TargetNode:
                graph.SetTargetNode(curNode);
                return;
            case Tool.OtherNode:
                // The first click stores the node in PreNode through the assignment after the
                // switch. A second click on another node connects them, from the first to the
                // second.
                if (ConnectNode(PreNode, curNode))
                {
                    return;
                }
                break;
            default:
                break;
        }
        // For tools that reach here, the clicked node, or null on empty space, becomes the
        // selection.
        PreNode = curNode;
    }

    public void SetDefaultAll()
    {
        graph.RefreshAllNode();
    }
    private GameObject DetectObject(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // Hits are checked in the order RaycastAll returns them; the first one tagged "Element"
        // wins, or null if none is tagged.
        EventSystem.current.RaycastAll(eventData, results);

        foreach (RaycastResult result in results)
        {
            if (result.gameObject.tag.Equals("Element"))
            {
                return result.gameObject;
            }
        }
        return null;
    }
    private void AddNode(Vector2 pos)
    {
        PreNode = null;
        Node newPoint = Instantiate(nodeTemplate);
        newPoint.Init(nodes, pos);
        graph.AddNode(newPoint);
    }
    private bool DeleteNode(Node node)
    {
        if(node == null)
        {
            return false;
        }
        PreNode = null;
        // The graph entry goes first, then DestroyNode removes the node's arrows and its object.
        graph.RemoveNode(node);
        node.DestroyNode();
        return true;
    }

    private void DeletePath (ArrowPath path)
    {
        if(path == null)
        {
            return;
        } 
        // The edge leaves the graph before the arrow detaches from its nodes and is destroyed.
        graph.RemovePath(path.StartNode, path.EndNode);
        path.DestroyPath();
    }

    private bool ConnectNode (Node st, Node en)
    {
        // An arrow is made only when Graph accepts the edge, so a refused self-loop or duplicate
        // leaves nothing on screen.
        if (graph.ConnectNode(st, en))
        {
            ArrowPath newPath = Instantiate(arrowTemplate);
            newPath.Init(arrows, st, en);
            PreNode = null;
            return true;
        }
        return false;
    }

    public void CancelFinding()
    {
        IsLocked = false;
        logWindow?.UpdateText("<b>Cancel</b>\n".ChangeTextColor(errorTextColor));
    }

    private bool IsSpecialNode (Node node)
    {
        if(node.Equals(graph.StartNode) || node.Equals(graph.TargetNode))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Gives the queue key from path cost g and heuristic h. With g = 6 and h = 3, uniform-cost
    /// gives 6, A* 9, greedy 3 and breadth-first 0.
    /// </summary>
    private float CalF(Algorithm al, float g, float h)
    {
        switch (al)
        {
            case Algorithm.UCS:
                return g;
            case Algorithm.AStarS:
                return h + g;
            case Algorithm.GS:
                return h;
            case Algorithm.BFS:
                return 0;
            default:
                return 0;
        }
    }

    private string GetAlgorithmName (Algorithm al)
    {
        switch (al)
        {
            case Algorithm.UCS:
                return "Uniform-cost search";
            case Algorithm.AStarS:
                return "A* search";
            case Algorithm.GS:
                return "Greedy best-first search";
            case Algorithm.BFS:
                return "Breath-first search";
            default:
                return "";
        }
    }

    public IEnumerator FindPath(Algorithm algorithm)
    {

        if (graph.StartNode == null || graph.TargetNode == null)
        {
            logWindow?.UpdateText("<b>Node missing!</b>\n".ChangeTextColor(warningTextColor));
            yield break;
        }
        // Parent names in the queue listing are drawn at three quarters of the log's font size.
        float smallFontSize = logWindow.FontSize * 0.75f;
        string path = "404 not found".ChangeTextColor(errorTextColor);
        IsLocked = true;
        graph.RefreshAllNode();
        logWindow?.UpdateText("\nAlgorithm:  <b>" + GetAlgorithmName(algorithm).ChangeTextColor(Color.magenta) + "</b>" +
            "\nno.          cur                 queue "
        );
        yield return new WaitForSeconds(Delay);

        logWindow?.UpdateText(" 0" + " ".Duplicate(nodeColumnWidth-2) + graph.StartNode.Name);
        yield return new WaitForSeconds(Delay);


        // Keys are ordered by f. Because the comparer never reports equal keys, duplicates are
        // accepted, and the list's binary search places a new entry after any equal ones.
        // Breadth-first, with every key 0, therefore takes nodes in the order they were added.
        SortedList<float, Node> queue = new SortedList<float, Node>(new Comparer<float>());
        // Maps each reached node to the node it was reached from and its best key. Path rebuilding
        // follows these parents back until it meets the start node.
        Dictionary<Node, (Node, float)> visited = new Dictionary<Node, (Node, float)>();
        // The start's key is its h for A*, where g = 0, and 0 otherwise.
        queue.Add(algorithm == Algorithm.AStarS ? graph.StartNode.h : 0, graph.StartNode);
        int ind = 0;
        while (queue.Count > 0)
        {
            ind++;
            Node curNode = queue.First().Value;
            // Works back to g from the stored key. For A* this subtracts h, so f = 7 with h = 3
            // gives g = 4. Under greedy search the key is h, so g is h and not the path cost.
            float g = queue.First().Key - (algorithm == Algorithm.AStarS ? curNode.h : 0);

            queue.RemoveAt(0);

        
            // Pads the step number and the current node to their column widths, so the queue list
            // begins at a fixed place.
            string str = " " + ind + " ".Duplicate(stepColumnWidth - ind.ToString().Length) + curNode.Name;
            // Duplicate adds nothing for a negative count, so a long name simply runs past the
            // column. For step 3 and node2: " 3", nine spaces and "node2" make 16 characters, and
            // nine more spaces reach 25.
            str += " ".Duplicate(nodeColumnWidth - str.Length);

            // Start and target keep their Type and are darkened instead, so their role colors stay
            // visible.
            if (IsSpecialNode(curNode))
            {
                curNode.LowLight();
            }
            else
            {
                curNode.Type = NodeType.VisitedNode;
            }


            if (curNode.Equals(graph.TargetNode))
            {
                float totalCost = 0f;
                logWindow?.UpdateText(str + "target");
                Node curOfPath = graph.TargetNode;
                path = curOfPath.Name;

                // Each step highlights the arrow from parent to child, adds its cost, then
                // prepends the parent, so the text reads from start to target.
                while (!curOfPath.Equals(graph.StartNode))
                {
                    visited[curOfPath].Item1.Connect(curOfPath);
                    totalCost += visited[curOfPath].Item1.GetCost(curOfPath);
                    curOfPath = visited[curOfPath].Item1;
                    path = curOfPath.Name + " ==> " + path;
                }
                yield return new WaitForSeconds(Delay);
                logWindow?.UpdateText(("<i>Cost: " + totalCost.ToString()).ChangeTextColor(warningTextColor) + "</i>");
                path = path.ChangeTextColor(successTextColor);
                break;
            }

            foreach (Node next in graph.Nodes[curNode])
            {
                float f = CalF(algorithm, g + curNode.GetCost(next), next.h);
                // A non-numeric cost, a missing arrow, or a non-numeric h gives infinity here, and
                // that edge is skipped.
                if (float.IsNaN(f) || float.IsInfinity(f))
                {
                    continue;
                }
                // A node seen for the first time is queued and recorded with its parent. It is
                // colored as queued, or highlighted if it is start or target.
                if (!visited.ContainsKey(next))
                {
                    if (!IsSpecialNode(next))
                    {
                        next.Type = NodeType.QueueNode;
                    }
                    else
                    {
                        next.HighLight();
                    }
                    queue.Add(f, next);
                    visited.Add(next, (curNode, f));
                }
                else if (visited[next].Item2 > f)
                {
                    // Looks up the old entry by its node, so a tied key of another node's entry is
                    // kept. A node already taken off the queue has no entry left to remove.
                    int oldEntry = queue.IndexOfValue(next);
                    if (oldEntry >= 0)
                    {
                        queue.RemoveAt(oldEntry);
                    }
                    queue.Add(f, next);
                    visited[next] = (curNode, f);
                }
            }

            // Each entry is logged as its name, its parent's name in small type, and its key in
            // brackets.
            foreach (KeyValuePair<float, Node> p in queue)
            {
                str += p.Value.Name + visited[p.Value].Item1.Name.ChangeFontSize(smallFontSize) + "(" + p.Key + ")  ";
            }
            logWindow?.UpdateText(str);
            yield return new WaitForSeconds(Delay);
        }
        // Reached when the target is found or the queue runs out; in the second case path still
        // holds the not-found text.
        logWindow?.UpdateText("<b>Path: " + path + "</b>\n");
        IsLocked = false;
    }
}
