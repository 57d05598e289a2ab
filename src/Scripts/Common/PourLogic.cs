/// <summary>
/// Declares no members; all its behaviour comes from HoverLogic.
/// </summary>
public class PourLogic : HoverLogic
{
}
