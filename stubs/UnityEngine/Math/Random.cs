// Stand-in for UnityEngine's Random (the engine cannot be had here).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // Reseedable and deterministic: the state is the seed plus how many draws were taken since.
        [Serializable]
        public struct State
        {
            internal int seed;
            internal long draws;
        }

        static System.Random s_Rng = new System.Random(1234);
        static int s_Seed = 1234;
        static long s_Draws;

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
            s_Draws = 0;
        }

        public static State state
        {
            get => new State { seed = s_Seed, draws = s_Draws };
            set
            {
                InitState(value.seed);
                for (long i = 0; i < value.draws; i++) s_Rng.NextDouble();
                s_Draws = value.draws;
            }
        }

        // Every draw takes exactly one sample from s_Rng, so replaying the count restores the state.
        static double Sample()
        {
            s_Draws++;
            return s_Rng.NextDouble();
        }

        // Uniform on [0, 1], both ends included.
        public static float value => (int)(Sample() * 16777217.0) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // max is exclusive; when max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = Math.Abs((long)maxExclusive - minInclusive);
            long pick = Math.Min((long)(Sample() * span), span - 1);
            return (int)(maxExclusive > minInclusive ? minInclusive + pick : minInclusive - pick);
        }

        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = value, u2 = Range(0f, 2f * Mathf.PI), u3 = Range(0f, 2f * Mathf.PI);
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
        public static Quaternion rotation => rotationUniform;
    }
}
