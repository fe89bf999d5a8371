namespace com.puzzle.minigame.bases
{
    /// <summary>
    /// 普通类单例基类 (the non-MonoBehaviour counterpart of MonoSingleton)
    /// The instance is made with new T() on first read and then kept for the whole run.
    /// </summary>
    public class CSharpSingletion<T> where T : CSharpSingletion<T>, new()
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
