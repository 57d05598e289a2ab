/// <summary>
/// Declares nothing of its own; all behaviour comes from UIEffect.
/// </summary>
public class ViewEffect : UIEffect
{
}
