namespace com.puzzle.minigame.framework.models
{
    /// <summary>
    /// 数据模型基类
    /// Each model type has one shared instance, made with new T() on first read, so a model can be
    /// written to before anything loads it (GameSetting.InitConfig does). The static is not a
    /// serialised member, so a model serialises to its own fields only.
    /// </summary>
    public class Model<T> where T : Model<T>, new()
    {
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
                return m_Instance;
            }
        }
    }
}
