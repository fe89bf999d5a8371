// Stand-in for UnityEngine's Random: Range (int max exclusive, float max inclusive) and value.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        // In [0, 1], both ends included.
        public static float value
        {
            get { return s_Random.Next(0, 16777217) / 16777216f; }
        }

        public static int Range(int min, int max)
        {
            return min >= max ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
