/*
 * Moves curVect.x back and forth while playing. It glides toward a random target, and on reaching
 * it picks a new target on the opposite side of zero.
 */
using UnityEngine;

public class CurvedControl : MonoReference<CurvedControl>
{
    private float targetX;
    public bool playing = false;

    public Vector3 curVect = Vector3.zero;
    public float maxX = 10;
    public float speedX = 2;
    public float timeScale = 1;

    void Start()
    {
        curVect.x = Random.Range(-maxX / 2, maxX / 2);
    }

    void Update ()
    {
        if (playing)
        {
            CommonUtil.Follow(ref curVect.x, targetX, speedX * MonoReference<PlayController>.Instance.timeScale);

            // Arrival is an exact-equality test. targetX starts at 0, so the first new target is
            // negative; with maxX 10 the targets then alternate between -10..-5 and 5..10.
            if (curVect.x == targetX)
            {
                if (targetX < 0)
                {
                    targetX = Random.Range(maxX / 2, maxX);
                }
                else
                {
                    targetX = Random.Range(-maxX, -maxX / 2);
                }
            }
        }
    }
}
