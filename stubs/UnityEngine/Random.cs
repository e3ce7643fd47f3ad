// Stand-in for UnityEngine.Random: System.Random underneath, with Unity's ranges (int max exclusive, float max inclusive).
// StandIn.Engine.Reset starts it again from a fixed seed, so each test sees the same draws.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        internal static void Reseed(int seed) { rng = new System.Random(seed); }

        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return rng.Next(min, max);
        }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = Range(0f, 2f * Mathf.PI);
                float r = (float)System.Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)System.Math.Cos(a), r * (float)System.Math.Sin(a), z);
            }
        }
    }
}
