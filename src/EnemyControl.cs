/*
 * Pooled enemy that travels toward the player along z, relative to the car's speed. StartWave
 * places and shows it, freezes its physics, and may make it a fast "lucky" runner. A rocket
 * trigger plays the hit sound, releases the physics with an explosion impulse and hides the enemy
 * two seconds later. Passing STOP_POSITION_Z also hides it, and Hide parks it far away with its
 * collider off until the pool reuses it.
 */
using UnityEngine;

public class EnemyControl : ObjectPool
{
    private const int PERCENT_LUCKY = 50; // 50%

    private float speed;
    private bool explosion = false;

    public bool IsExplosion
    {
        get
        {
            return explosion;
        }
    }

    /// <summary>
    /// Offsets from the enemy's position. One is picked at random as the blast origin: 5 units to
    /// either side and 7 below.
    /// </summary>
    private Vector3[] explosionPositions = new Vector3[]
    {
        new Vector3(-5, -7, 0),
        new Vector3(5, -7, 0),
    };

    private bool isLucky = false;
    private BoxCollider boxCollider;
    private Rigidbody rigidBody;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
        gameObject.AddComponent<UpdateCurvedVector>();
        boxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Acts once per shown cycle, because the flag is cleared only in Hide. The rigidbody is
    /// unfrozen before the impulse because StartWave freezes every axis.
    /// </summary>
    public void Explosion(Vector3 position)
    {
        if (!explosion)
        {
            explosion = true;

            GameUtil.EnablePhysic(rigidBody, true);
            rigidBody.AddExplosionForce(7, position, 0, 5, ForceMode.Impulse);
        }
    }

    public void StartWave(Vector3 position)
    {
        Show();
        transform.position = position;
        transform.rotation = Quaternion.identity;

        speed = -5;
        // Lucky enemies move five times faster. The check runs after the new position is set, so
        // it compares the spot the enemy has just been placed at.
        isLucky = Random.Range(0, 100) < PERCENT_LUCKY && !FrontEnemyTooClosed();
        GameUtil.EnablePhysic(rigidBody, false);
    }

    /// <summary>
    /// True when any EnemyControl in WaveControl's list has x within 0.1 of this one and z above
    /// this z minus 50. At z 100, an enemy at z 60 or z 130 counts; one at z 40 does not.
    /// </summary>
    private bool FrontEnemyTooClosed()
    {
        var list = WaveControl.Instance.ListObject;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetComponent<EnemyControl>() != null)
            {
                var otherPosition = list[i].transform.position;
                var position = transform.position;

                if (Mathf.Abs(position.x - otherPosition.x) < 0.1f)
                {
                    var distance = position.z - otherPosition.z;
                    if (distance < 50) return true;
                }
            }
        }

        return false;
    }

    public override void Show()
    {
        base.Show();
        boxCollider.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();
        explosion = false;
        // Far off to the side and with no collider, a pooled enemy can't be seen or trigger
        // anything. StopAllCoroutines drops any coroutine still running on this component.
        transform.position = new Vector3(1000, 0, 0);
        boxCollider.enabled = false;
        StopAllCoroutines();
    }

    void Update()
    {
        if (IsVisible)
        {
            var speedMultiplier = 1f;
            if (isLucky)
            {
                speedMultiplier = 5f;
            }

            // Velocity is relative to the car. At car speed 20, a normal enemy moves at -5-20 =
            // -25 and a lucky one at -25-20 = -45. Once exploded, only the car's speed is
            // subtracted.
            var vz = IsExplosion ? -CarControl.Instance.Speed : speed * speedMultiplier - CarControl.Instance.Speed;
            // PlayController's timeScale falls to 0 during EndGame, which brings the enemy to a
            // stop.
            transform.Translate(0, 0, vz * Time.deltaTime * PlayController.Instance.timeScale);

            if (transform.position.z < GameConst.STOP_POSITION_Z)
            {
                Hide();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case GameConst.TAG_COIN:
                other.GetComponent<CoinControl>().Hide();
                break;

            case GameConst.TAG_ROCKET:
                AudioManager.Instance.PlaySound(SoundDefine.Hit);
                Shoot();
                break;
        }
    }

    private void Shoot()
    {
        var explosionPosition = transform.position + explosionPositions[Random.Range(0, explosionPositions.Length)];
        Explosion(explosionPosition);

        this.After(2f, () =>
        {
            Hide();
        });
    }
}
