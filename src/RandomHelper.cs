public static class RandomHelper
{
    /// <summary>
    /// A random index from 0 to max - 1.
    /// </summary>
    public static int RandInt(int max)
    {
        return UnityEngine.Random.Range(0, max);
    }
}
