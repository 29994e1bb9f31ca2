/*
 * The player's car: stays at z = 0 while the road comes towards it at Speed, and changes lane
 * (x = -2.55, 0, 2.55) once per swipe that PlayController reports. Coins it drives into add to
 * the score; an enemy that has not exploded yet ends the game.
 */
using System;
using UnityEngine;

/// <summary>
/// Drives the car from PlayController's state: LoadCar puts it back in the middle lane at speed 0,
/// Play starts it, and Update acts only while playing is set and the play state is Play. A lane
/// move comes from the moment IsLeft or IsRight turns on, and the x position then eases towards
/// that lane at a fixed rate.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CarControl : MonoReference<CarControl>
{
    /// <summary>
    /// Index 1 is the middle lane, and lane always stays within 0 to 2.
    /// </summary>
    static readonly float[] Lanes = { -2.55f, 0, 2.55f };

    public float startSpeed = 20;
    public float maxSpeed = 50;
    public float laneChangeTime = 0.2f;

    public float Speed { get; set; }

    public MasterCar Car { get; private set; }

    public bool IsMaxSpeed
    {
        get { return Speed >= maxSpeed; }
    }

    bool playing;
    int lane = 1;
    bool wasLeft;
    bool wasRight;

    public void LoadCar()
    {
        Car = CarService.Instance.GetCurrentCar();
        playing = false;
        Speed = 0;
        lane = 1;
        transform.position = Vector3.zero;
    }

    public void Play()
    {
        Speed = startSpeed;
        playing = true;
    }

    public void IncreaseSpeed(int amount, Action onDone)
    {
        var from = Speed;
        var to = Mathf.Clamp(Speed + amount, 0, maxSpeed);
        // from and to are fixed at the call, so a speed of 45 plus 10 goes to the clamp of 50 over
        // 0.5 s, and any other change to Speed in that time is overwritten on the next frame.
        this.Lerp(0.5f, t => Speed = Mathf.Lerp(from, to, t), onDone);
    }

    void Update()
    {
        if (!playing || PlayController.Instance.playState != PlayState.Play)
        {
            return;
        }
        bool left = PlayController.Instance.IsLeft;
        bool right = PlayController.Instance.IsRight;
        // A lane changes only when a flag turns on, so a swipe that stays reported moves just one
        // lane.
        if (right && !wasRight)
        {
            lane = Math.Min(lane + 1, Lanes.Length - 1);
        }
        if (left && !wasLeft)
        {
            lane = Math.Max(lane - 1, 0);
        }
        wasLeft = left;
        wasRight = right;

        var position = transform.position;
        // The rate of 2.55 / 0.2 = 12.75 units per second crosses one lane in laneChangeTime, and
        // Follow never carries x past the lane.
        CommonUtil.Follow(ref position.x, Lanes[lane], Lanes[2] / laneChangeTime);
        transform.position = position;
    }

    void OnTriggerEnter(Collider other)
    {
        if (PlayController.Instance.playState != PlayState.Play)
        {
            return;
        }
        if (other.tag == GameConst.TAG_COIN)
        {
            other.GetComponent<CoinControl>().Hide();
            AudioManager.Instance.PlaySound(SoundDefine.GetCoin);
            PlayController.Instance.AddScore(1);
            return;
        }
        var enemy = other.GetComponent<EnemyControl>();
        // An enemy that has already exploded is skipped, so one crash ends the game once.
        if (enemy != null && !enemy.IsExplosion)
        {
            AudioManager.Instance.PlaySound(SoundDefine.Hit);
            enemy.Explosion(transform.position);
            PlayController.Instance.EndGame();
        }
    }
}
