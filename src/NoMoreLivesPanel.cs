/// <summary>
/// Behaves exactly as SlidingPanel; Scenes sets its toPos like any panel.
/// </summary>
public class NoMoreLivesPanel : SlidingPanel
{
}
