/// <summary>
/// The state a node can show, with Default, zero, as the starting value.
/// </summary>
public enum NodeType
{
    Default,
    StartNode,
    TargetNode,
    VisitedNode,
    QueueNode
}
