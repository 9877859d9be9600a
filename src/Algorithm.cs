/// <summary>
/// Listed in the same order as the algorithm dropdown's options.
/// </summary>
public enum Algorithm
{
    UCS,
    AStarS,
    GS,
    BFS
}
