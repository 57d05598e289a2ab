/// <summary>
/// Declares no members of its own; all its behaviour comes from BoxBase.
/// </summary>
public class Oven : BoxBase
{
}
