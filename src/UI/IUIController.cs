/*
 * Contract for a screen and popup controller; screens, popups and elements are picked by generic
 * type, limited to Screen, Popup or Element, with extra arguments passed as object arrays.
 */
using System;

namespace UI
{
    public interface IUIController
    {
        void SwitchScreen<T>(params object[] param) where T : Screen;

        void SwitchScreenImmediate<T>(params object[] param) where T : Screen;

        void LoadScreen<T>() where T : Screen;

        T GetScreen<T>() where T : Screen;

        /// <summary>
        /// The queued action receives an Action it can invoke to signal when its work is done.
        /// </summary>
        void QueueAction<T>(Action<Action> action) where T : Screen;

        Screen GetCurrentScreen();

        void ShowPopup<T>(params object[] data) where T : Popup;
 
        /// <summary>
        /// When the first argument is an Action, this overload wins over the params-only one, so
        /// that argument binds to onClose instead of data.
        /// </summary>
        void ShowPopup<T>(Action onClose, params object[] data) where T : Popup;

        void LoadPopup<T>() where T : Popup;

        void ShowElement<T>(params object[] param) where T : Element;

        void HideElement<T>() where T : Element;

        void Confirm(string message, Action onYes, Action onNo);

        void Notify(string message, Action onClose);

        void Lock();

        void Unlock();

        void FadeIn(Action onSuccess);

        void FadeOut(Action onSuccess);

        void FadeOutFadeIn(Action onSwitch);

        void Back();

        void NotifyText(string text);

        void NotifyTextUp(string text);
    } // interface
} // namespace
