/// <summary>
/// An enum with no named members; its only plain value is the default, zero.
/// </summary>
public enum Mode
{
}
