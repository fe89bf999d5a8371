namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// Enter is 0, so an unset event reads as Enter.
    /// </summary>
    public enum GameEvent
    {
        Enter, //起始
        Victory, //胜利
        Reset, //重置
    }
}
