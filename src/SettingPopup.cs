/*
 * Binds the sound and music switches to AudioManager, with each switch showing "on" as the inverse
 * of its Off flag. On the play screen it also freezes time and pauses music while open, and
 * restores both on hide.
 */
using UnityEngine;
using UI;

public class SettingPopup : Popup
{
    public SwitchButton SoundSwitchButton;
    public SwitchButton MusicSwitchButton;

    public override void OnShow(params object[] param)
    {
        SoundSwitchButton.IsOn = !AudioManager.Instance.SoundOff;
        SoundSwitchButton.OnSwitch = isOn => AudioManager.Instance.SoundOff = !isOn;
        MusicSwitchButton.IsOn = !AudioManager.Instance.MusicOff;
        MusicSwitchButton.OnSwitch = isOn => AudioManager.Instance.MusicOff = !isOn;

        if (IsPlayScreen())
        {
            // A timeScale of 0 halts everything driven by scaled time until OnHide sets it back to
            // 1.
            Time.timeScale = 0f;
            AudioManager.Instance.PauseMusic();
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        if (IsPlayScreen())
        {
            Time.timeScale = 1f;
            AudioManager.Instance.UnPauseMusic();
        }
    }

    bool IsPlayScreen()
    {
        var screen = UIController.Instance.GetCurrentScreen();
        return screen is PlayScreen;
    }
}
