/*
 * Bootstraps the level editor. The first EditorRoot to wake switches the config into editor mode,
 * survives scene loads and starts the shared singletons, while any later copy destroys itself.
 * Chapter data and CSV data load as coroutines, and the audio, pool, event and layer services are
 * set up between the two.
 */
using UnityEngine;
using static ChapterConfig.GameItemConfig;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.manager;

public class EditorRoot : MonoBehaviour
{
    static EditorRoot SingleRoot;

    void Awake()
    {
        // Set before the duplicate check, so even a copy that is about to be destroyed leaves
        // editor mode switched on.
        ConfigSettings.Configs.EDITOR_MODEL = true;
        if (null == SingleRoot)
        {
            SingleRoot = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        ConfigSettings.Configs.InitConfig();
        // The scene object named ViewRoot is kept across scene loads together with this root.
        var viewRoot = GameObject.Find("ViewRoot");
        DontDestroyOnLoad(viewRoot);
        // StartCoroutine returns at the coroutine's first yield, so InitGame runs while chapter
        // data may still be loading.
        StartCoroutine(com.puzzle.minigame.bases.MonoSingleton<ChapterDataTools>.instance.Load());
        InitGame();
        StartCoroutine(com.puzzle.minigame.bases.MonoSingleton<CSVTools>.instance.LoadData());
    }

    private void InitGame()
    {
        if (null != com.puzzle.minigame.bases.MonoSingleton<GameHintManager>.instance && null != com.puzzle.minigame.bases.MonoSingleton<LevelEditorManager>.instance && null != com.puzzle.minigame.bases.MonoSingleton<ResourcesConfig>.instance)
        {
           
        }
        com.puzzle.minigame.bases.MonoSingleton<AudioManager>.instance.InitAudio();
        com.puzzle.minigame.bases.MonoSingleton<PoolManager>.instance.PoolInit();
        com.puzzle.minigame.bases.CSharpSingletion<EventManager>.Instance.InitEventCenter();
        com.puzzle.minigame.framework.models.Model<LayerManager>.Instance.Init();
    }

}
