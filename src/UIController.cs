/*
 * Shows screens, popups and elements. Each is a prefab loaded from Resources under UIConfig's path
 * by its type name, created once under this object and reused. One screen is current at a time;
 * popups stack over it; actions queued for a screen run one after the other while it is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class UIController : MonoBehaviour, IUIController
{
    const float FadeTime = 0.2f;

    public static UIController Instance { get; private set; }

    readonly Dictionary<Type, View> views = new Dictionary<Type, View>();
    readonly List<Popup> popups = new List<Popup>();
    readonly Dictionary<Popup, Action> onCloses = new Dictionary<Popup, Action>();
    readonly Dictionary<Type, Queue<Action<Action>>> actionQueues = new Dictionary<Type, Queue<Action<Action>>>();
    UI.Screen currentScreen;
    bool runningAction;
    int lockCount;
    float fadeAlpha;

    public bool IsLocked
    {
        get { return lockCount > 0; }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    T Load<T>() where T : View
    {
        View view;
        if (!views.TryGetValue(typeof(T), out view))
        {
            view = Resources.Load<T>(UIConfig.GamePath + "/" + typeof(T).Name).AddChild(transform);
            view.gameObject.SetActive(false);
            views[typeof(T)] = view;
            view.OnCreate();
        }
        return (T)view;
    }

    public void SwitchScreen<T>(params object[] param) where T : UI.Screen
    {
        FadeOutFadeIn(() => SwitchScreenImmediate<T>(param));
    }

    public void SwitchScreenImmediate<T>(params object[] param) where T : UI.Screen
    {
        if (currentScreen != null)
        {
            currentScreen.gameObject.SetActive(false);
            currentScreen.OnHide();
        }
        currentScreen = Load<T>();
        currentScreen.gameObject.SetActive(true);
        currentScreen.OnShow(param);
        RunQueuedAction();
    }

    public void LoadScreen<T>() where T : UI.Screen
    {
        Load<T>();
    }

    public T GetScreen<T>() where T : UI.Screen
    {
        return Load<T>();
    }

    public UI.Screen GetCurrentScreen()
    {
        return currentScreen;
    }

    public void QueueAction<T>(Action<Action> action) where T : UI.Screen
    {
        Queue<Action<Action>> queue;
        if (!actionQueues.TryGetValue(typeof(T), out queue))
        {
            queue = actionQueues[typeof(T)] = new Queue<Action<Action>>();
        }
        queue.Enqueue(action);
        RunQueuedAction();
    }

    void RunQueuedAction()
    {
        Queue<Action<Action>> queue;
        if (runningAction || currentScreen == null || !actionQueues.TryGetValue(currentScreen.GetType(), out queue) || queue.Count == 0)
        {
            return;
        }
        runningAction = true;
        queue.Dequeue()(() =>
        {
            runningAction = false;
            RunQueuedAction();
        });
    }

    public void ShowPopup<T>(params object[] data) where T : Popup
    {
        ShowPopup<T>((Action)null, data);
    }

    public void ShowPopup<T>(Action onClose, params object[] data) where T : Popup
    {
        var popup = Load<T>();
        popups.Remove(popup);
        popups.Add(popup);
        onCloses[popup] = onClose;
        popup.gameObject.SetActive(true);
        popup.OnShow(data);
    }

    public void ClosePopup(Popup popup, Action onClosed)
    {
        if (!popups.Remove(popup))
        {
            return;
        }
        popup.gameObject.SetActive(false);
        popup.OnHide();
        var onClose = onCloses[popup];
        onCloses.Remove(popup);
        if (onClosed != null)
        {
            onClosed();
        }
        if (onClose != null)
        {
            onClose();
        }
    }

    public void LoadPopup<T>() where T : Popup
    {
        Load<T>();
    }

    public void ShowElement<T>(params object[] param) where T : Element
    {
        var element = Load<T>();
        element.gameObject.SetActive(true);
        element.OnShow(param);
    }

    public void HideElement<T>() where T : Element
    {
        View element;
        if (views.TryGetValue(typeof(T), out element) && element.gameObject.activeSelf)
        {
            element.gameObject.SetActive(false);
            element.OnHide();
        }
    }

    public void Confirm(string message, Action onYes, Action onNo = null)
    {
        ShowPopup<ConfirmPopup>(message, onYes, onNo);
    }

    public void Notify(string message, Action onClose)
    {
        ShowPopup<NotifyPopup>(message, onClose);
    }

    public void Lock()
    {
        lockCount++;
    }

    public void Unlock()
    {
        lockCount = Math.Max(0, lockCount - 1);
    }

    public void FadeIn(Action onSuccess)
    {
        TweenUtil.Value(fadeAlpha, 0, FadeTime, LeanTweenType.linear, alpha => fadeAlpha = alpha, onSuccess);
    }

    public void FadeOut(Action onSuccess)
    {
        TweenUtil.Value(fadeAlpha, 1, FadeTime, LeanTweenType.linear, alpha => fadeAlpha = alpha, onSuccess);
    }

    public void FadeOutFadeIn(Action onSwitch)
    {
        Lock();
        FadeOut(() =>
        {
            onSwitch();
            FadeIn(Unlock);
        });
    }

    public void Back()
    {
        if (popups.Count > 0)
        {
            popups[popups.Count - 1].Close();
        }
        else if (currentScreen != null)
        {
            var back = currentScreen.GetType().GetMethod("Back", Type.EmptyTypes);
            if (back != null)
            {
                back.Invoke(currentScreen, null);
            }
        }
    }

    public void NotifyText(string text)
    {
        ShowNotifyText(text, false);
    }

    public void NotifyTextUp(string text)
    {
        ShowNotifyText(text, true);
    }

    void ShowNotifyText(string text, bool moveUp)
    {
        Resources.Load<global::NotifyText>(UIConfig.GamePath + "/NotifyText").AddChild(transform).Show(text, moveUp);
    }
}
