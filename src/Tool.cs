/// <summary>
/// The tool in use, with None, zero, as the starting value.
/// </summary>
public enum Tool
{
    None,
    AddNode,
    DeleteNode,
    StartNode,
    TargetNode,
    OtherNode
}
