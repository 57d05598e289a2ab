/// <summary>
/// Declares no members; all its behaviour comes from HoverLogic.
/// </summary>
public class PutLogic : HoverLogic
{
}
