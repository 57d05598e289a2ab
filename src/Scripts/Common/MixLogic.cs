/// <summary>
/// Adds nothing to HoverLogic; it gives mixing tools a distinct component type.
/// </summary>
public class MixLogic : HoverLogic
{
}
