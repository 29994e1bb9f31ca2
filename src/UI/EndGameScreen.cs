/*
 * End-of-game result screen. OnShow picks win or lose and plays the win sound. It animates the
 * score and the bar up to score/target over 0.6 s, and reveals the home button after 1.5 s. Home
 * fades out, reloads the Play scene with the car, and switches to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class EndGameScreen : Screen
    {
        public ObjectSwitcher winLoseSwitcher;
        public Text txtScore;
        public GameObject objHome;
        public PercentBar percentBar;

        public override void OnShow(params object[] param)
        {
            // Expects score and then target, as ints, in that order.
            var score = (int)param[0];
            var targetScore = (int)param[1];

            var isWin = score >= targetScore;
            winLoseSwitcher.Switch(isWin ? "Win" : "Lose");

            if (isWin)
            {
                AudioManager.Instance.PlaySound(SoundDefine.Win);
            }

            // Hidden until 1.5 s in so the count-up plays first.
            objHome.SetActive(false);

            // Clamped to 0..1: 30 of 50 gives 0.6, and 150 of 100 fills the bar fully.
            var percent = Mathf.Clamp01(score * 1f / targetScore);
            this.Lerp(0.6f, t =>
            {
                txtScore.text = string.Format("{0}/{1}", (int)Mathf.Lerp(0, score, t), targetScore);
                percentBar.Percent = Mathf.Lerp(0, percent, t);
            });

            this.After(1.5f, () =>
            {
                objHome.SetActive(true);
            });
        }

        public void Home()
        {
            UIController.Instance.FadeOutFadeIn(() =>
            {
                // The car reloads in the scene-load callback, once the scene exists.
                GameController.Instance.LoadScene("Play", () =>
                {
                    CarControl.Instance.LoadCar();
                });
                UIController.Instance.SwitchScreenImmediate<HomeScreen>();
            });
        }
    }
}
