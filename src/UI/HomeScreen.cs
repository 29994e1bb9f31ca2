/*
 * Home menu screen. It shows the app name, home music, and the settings and coin elements. The
 * video icon appears only when a video ad is ready. Buttons open stage selection, the rate popup
 * and the car popup; ShowLeaderboard is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class HomeScreen : Screen
    {
        public Text txtTitle;

        public override void OnShow(params object[] param)
        {
            base.OnShow(param);
            txtTitle.text = Application.productName;
            PlayMusic();

            UIController.Instance.ShowElement<SettingElement>();
            UIController.Instance.ShowElement<CoinElement>();

            // Checked each time the screen is shown.
            if (AdManager.Instance.IsVideoAvailable())
            {
                UIController.Instance.ShowElement<VideoIconElement>();
            }
        }

        private void PlayMusic()
        {
            AudioManager.Instance.PlayMusic(MusicDefine.Home);
        }

        public void Play()
        {
            UIController.Instance.SwitchScreen<StageScreen>();
        }

        public void Rate()
        {
            UIController.Instance.ShowPopup<RatePopup>();
        }

        public void ShowLeaderboard()
        {
        }

        public void ShowCarPopup()
        {
            UIController.Instance.ShowPopup<CarPopup>();
        }
    }
}
