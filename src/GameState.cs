/// <summary>
/// State of a gameplay level. Playing comes first, so a level starts in play.
/// </summary>
public enum GameState
{
    Playing,
    Completed,
    Failed
}
