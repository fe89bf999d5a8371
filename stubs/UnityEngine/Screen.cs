// Stand-in for UnityEngine's Screen: a size the host sets (default 1080x1920).
namespace UnityEngine
{
    public enum FullScreenMode
    {
        FullScreenWindow = 1,
        MaximizedWindow = 2
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
