/*
 * Builds an endless track. Start lays patternCount copies of one randomly chosen prefab end to end
 * along z, patternLength apart. Each frame the copies move back by the car's speed. When the
 * rearmost copy falls behind -patternLength, Swap moves it one length past the frontmost copy and
 * rotates the array so index 0 is again the rearmost.
 */
using UnityEngine;

public class PatternLoop : MonoReference<PatternLoop>
{
    public GameObject[] patternPrefabs;
    private GameObject[] patternArray;
    public float speed = 0;

    public float patternLength = 1;
    public int patternCount = 5;

    void Start()
    {
        patternArray = new GameObject[patternCount];

        var pos = Vector3.zero;
        // One prefab is picked for the whole run, and every copy uses it.
        var prefab = patternPrefabs[RandomHelper.RandInt(patternPrefabs.Length)];
        for (int i = 0; i < patternCount; i++)
        {
            var pattern = CommonUtil.AddChild(prefab, null);
            pattern.transform.position = pos;

            patternArray[i] = pattern;

            pos.z += patternLength;
        }
    }

    void Update()
    {
        speed = CarControl.Instance.Speed;

        if (speed > 0)
        {
            // The loop runs backward so index 0 moves last. Swap therefore places the recycled
            // copy relative to the frontmost copy's already-updated position.
            for (int i = patternCount - 1; i >= 0; i--)
            {
                var pattern = patternArray[i];
                pattern.transform.Translate(0, 0, -speed * Time.deltaTime);

                if (i == 0)
                {
                    // With length 1 and 5 copies: when the first reaches -1.01, the last is at
                    // 2.99, so the first is moved to 3.99.
                    if (pattern.transform.position.z < -patternLength)
                    {
                        Swap();
                    }
                }
            }
        }
    }

    private void Swap()
    {
        var first = patternArray[0];
        var last = patternArray[patternCount - 1];
        first.transform.position = last.transform.position + new Vector3(0, 0, patternLength);
        for (int i = 0; i < patternCount - 1; i++)
        {
            patternArray[i] = patternArray[i + 1];
        }

        patternArray[patternCount - 1] = first;
    }
}
