/*
 * Holds music and sound switches on the shared Model instance; InitConfig either turns both on or
 * copies them from a given GameSetting, and it ignores null.
 */
using com.puzzle.minigame.framework.models;
public class GameSetting : Model<GameSetting> {
    public bool UseMusic;
    public bool UseSounds;

    public static void InitConfig()
    {
        Instance.UseMusic = true;
        Instance.UseSounds = true;
    }

    public static void InitConfig(GameSetting config)
    {
        if (config == null)
        {
            return;
        }
        Instance.UseMusic = config.UseMusic;
        Instance.UseSounds = config.UseSounds;
    }
}
