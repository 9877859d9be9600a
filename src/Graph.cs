/*
 * Keeps a directed graph as a map from each node to the set of nodes it has edges to, plus the
 * chosen start and target nodes. Setting either role also sets the node's Type, and giving a node
 * one role clears the other reference if the node held it. A node must be added with AddNode
 * before ConnectNode or RemovePath use it as a source.
 */
using System;
using System.Collections.Generic;

public class Graph
{
    private int countNode;
    public Dictionary<Node, HashSet<Node>> Nodes { get; private set; }
    public Node StartNode { get; private set; }
    public Node TargetNode { get; private set; }

    public Graph()
    {
        Nodes = new Dictionary<Node, HashSet<Node>>();
    }

    public void RefreshAllNode()
    {
        foreach(KeyValuePair<Node, HashSet<Node>> p in Nodes)
        {
            // Keys get their Type reset, and ResetNode on each successor also returns that node's
            // arrows to the normal color.
            p.Key.Type = NodeType.Default;
            foreach(Node k in p.Value)
            {
                k.ResetNode();
            }
        }
        // The reset turned start and target to Default, so their roles are applied again.
        SetStartNode(StartNode);
        SetTargetNode(TargetNode);
    }

    public void SetStartNode (Node node)
    {
        if(node != null)
        {
            if (node.Equals(TargetNode))
            {
                TargetNode = null;
            }
            if(StartNode != null)
            {
                StartNode.Type = NodeType.Default;
            }
            StartNode = node;
            StartNode.Type = NodeType.StartNode;
        }
    }

    public void SetTargetNode(Node node)
    {
        if(node != null)
        {
            if (node.Equals(StartNode))
            {
                StartNode = null;
            }
            if(TargetNode != null)
            {
                TargetNode.Type = NodeType.Default;
            }
            TargetNode = node;
            TargetNode.Type = NodeType.TargetNode;
        }
    }

    public void RemoveNode (Node node)
    {
        if (node.Equals(StartNode))
        {
            StartNode = null;
        }
        else if (node.Equals(TargetNode))
        {
            TargetNode = null;
        }
        Nodes.Remove(node);
        foreach (KeyValuePair<Node, HashSet<Node>> p in Nodes)
        {
            if (p.Value.Contains(node))
            {
                p.Value.Remove(node);
            }
        }
    }

    public void RemovePath (Node st, Node en)
    {
        Nodes[st].Remove(en);
    }

    public bool ConnectNode(Node st, Node en)
    {
        if(st == null || en == null || st.Equals(en))
        {
            return false;
        }
        // HashSet.Add returns false for an edge already present, so duplicate edges are refused.
        return Nodes[st].Add(en);
    }

    public void AddNode(Node node)
    {
        if (Nodes.Count == 0)
        {
            // The counter restarts only when the graph is empty. After removing node2 of three,
            // the next node is node4; after removing all nodes, it is node1.
            countNode = 0;
        }
        if(Nodes.TryAdd(node, new HashSet<Node>()))
        {
            countNode++;
            node.Name = "node" + countNode;
        }
    }
}
