/// <summary>
/// Adds nothing to HoverLogic; it gives cutting objects a distinct component type.
/// </summary>
public class CutLogic : HoverLogic
{
}
