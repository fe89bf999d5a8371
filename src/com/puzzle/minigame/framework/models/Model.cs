using com.puzzle.minigame.bases;

namespace com.puzzle.minigame.framework.models
{
    /// <summary>
    /// 数据模型基类
    /// Each model type has one shared instance, made on first read (CSharpSingletion), so a model can
    /// be written to before anything loads it (GameSetting.InitConfig does). The static is not a
    /// serialised member, so a model serialises to its own fields only.
    /// </summary>
    public class Model<T> : CSharpSingletion<T> where T : Model<T>, new()
    {
    }
}
