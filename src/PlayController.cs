/*
 * Runs one play session. Play stores the stage, takes the rocket count from the current car,
 * starts the car and the waves, and resets the score display. AddScore tallies points, schedules a
 * speed-up every 5 points and ends the game at the target. EndGame acts once per play: it winds
 * timeScale and car speed down to zero, then stops waves, curving and the track. It saves results,
 * then shows an optional interstitial and the end screen. Shoot fires the single pooled rocket,
 * and OnRocketFinish re-enables the fire button.
 */
using UnityEngine;

public class PlayController : MonoReference<PlayController>
{
    /// <summary>
    /// Starts each play at the current car's Gun value and drops by one per shot.
    /// </summary>
    public int RocketCount { get; set; }

    /// <summary>
    /// Play while running and End after EndGame; the speed-up callbacks and EndGame check it.
    /// </summary>
    public PlayState playState;
    public bool GameOver { get; set; }

    public RocketControl rocketPrefab;
    private ListPool<RocketControl> listPoolRocket;
    private PlayScreen playScreen;

    public bool IsLeft
    {
        get
        {
            return playScreen.dragVector.IsLeft;
        }
    }

    public bool IsRight
    {
        get
        {
            return playScreen.dragVector.IsRight;
        }
    }

    private int score = 0;
    private int speedUpScore = 0;
    private int targetScore;

    public int TargetScore
    {
        get
        {
            return targetScore;
        }
    }

    private MasterStage stage;

    /// <summary>
    /// Set from ProcessStartGame's callback and read once the end-game data is saved.
    /// </summary>
    private bool showInterstitial = false;

    /// <summary>
    /// Stays at 1 during play and falls to 0 over EndGame's slowdown; enemy and curve movement
    /// multiply by it.
    /// </summary>
    public float timeScale = 1;

    public override void OnAwake()
    {
        base.OnAwake();

        listPoolRocket = new ListPool<RocketControl>();
        // The pool holds a single rocket, so at most one is in flight. Shoot does nothing while it
        // is visible.
        listPoolRocket.Add(rocketPrefab, null, 1);
    }

    public void Play(MasterStage stage)
    {
        this.stage = stage;
        RocketCount = CarService.Instance.GetCurrentCar().Gun;

        targetScore = stage.TargetScore;
        playScreen = UIController.Instance.GetScreen<PlayScreen>();
        playState = PlayState.Play;

        CarControl.Instance.Play();
        WaveControl.Instance.playing = true;

        playScreen.SetScore(0, targetScore);

        UserDataService.Instance.ProcessStartGame(data =>
        {
            showInterstitial = data.ShowInterstitial;
        });
        PlayMusic();

        Analytics.Instance.LogEvent(CommonEventLog.Play);

        AdManager.Instance.HideBanner();

        UIController.Instance.ShowElement<UI.CoinElement>();
    }

    private void PlayMusic()
    {
        AudioManager.Instance.PlayMusic(MusicDefine.Play);
    }

    public void AddScore(int plus)
    {
        score += plus;
        OnAddScore(plus);
        playScreen.AddScore(plus);
        playScreen.SetScore(score, targetScore);

        // Reaching the target ends the game immediately. EndGame's state check keeps later points
        // from ending it again.
        if (score >= targetScore)
        {
            EndGame();
        }
    }

    private void OnAddScore(int plus)
    {
        speedUpScore += plus;
        // Points accumulate and the counter resets to 0 at 5 or more. For example, +3 then +3
        // reaches 6 and resets, so the extra point is dropped. Each reset schedules a speed step
        // 0.75 s later.
        if (speedUpScore >= 5)
        {
            speedUpScore = 0;

            this.After(0.75f, () =>
            {
                // Rechecked after the delay, since the game may have ended in the meantime.
                if (playState == PlayState.Play)
                {
                    if (!CarControl.Instance.IsMaxSpeed)
                    {
                        CarControl.Instance.IncreaseSpeed(5, () =>
                        {
                        });

                        StartCoroutine(CommonUtil.BlinkText(playScreen.speedUp, "SPEED UP"));
                    }
                    else
                    {
                        StartCoroutine(CommonUtil.BlinkText(playScreen.speedUp, "MAX SPEED"));
                    }
                }
            });
        }
    }

    public void EndGame()
    {
        // Only acts while playing, so repeated calls do nothing.
        if (playState == PlayState.Play)
        {
            AdManager.Instance.ShowBanner();
            AudioManager.Instance.StopMusic();
            GameOver = true;
            playState = PlayState.End;

            var carSpeed = CarControl.Instance.Speed;
            // Over 0.75 s, timeScale goes from 1 to 0 and car speed from its current value to 0;
            // halfway through, a speed of 30 has become 15. The completion callback then pins
            // speed to 0 and stops the other systems.
            this.Lerp(0.75f, (t) =>
            {
                timeScale = 1 - t;
                CarControl.Instance.Speed = Mathf.Lerp(carSpeed, 0, t);
            }, () =>
            {
                CarControl.Instance.Speed = 0;
                WaveControl.Instance.playing = false;
                CurvedControl.Instance.playing = false;
                PatternLoop.Instance.enabled = false;
            });

            // Interstitial and end screen wait for the saved end-game data. The ad shows at 1 s if
            // the start-of-game data asked for one, and the end screen at 1.5 s with score and
            // target.
            UserDataService.Instance.ProcessEndGame(stage, score, data =>
            {
                if (showInterstitial)
                {
                    this.After(1f, () =>
                    {
                        AdManager.Instance.ShowInterstitial();
                    });
                }

                this.After(1.5f, () =>
                {
                    UIController.Instance.SwitchScreenImmediate<UI.EndGameScreen>(score, targetScore);
                });
            });

            // Win means score at or above target. The stage Id is parsed as an integer for the
            // rating service, and the score is added to coins.
            var isWin = score >= targetScore;
            if (isWin)
            {
                RateService.Instance.OnWin(int.Parse(stage.Id));
                UserDataService.Instance.IncreaseCoin(score);
            }
        }
    }

    public void Shoot()
    {
        if (RocketCount > 0)
        {
            var rocket = listPoolRocket.FindOne();
            if (rocket != null)
            {
                rocket.Shoot();

                RocketCount--;
                // The button stays hidden while the rocket flies.
                playScreen.rocketButton.SetActive(false);
            }
        }
    }

    public void OnRocketFinish()
    {
        if (RocketCount > 0)
        {
            // Shown again only if rockets remain.
            playScreen.rocketButton.SetActive(true);
        }
    }
}
