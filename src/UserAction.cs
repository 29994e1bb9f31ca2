/*
 * Base for user actions that lock the UI while they run: Execute locks and calls OnExecute, and
 * the subclass ends by calling Success, Error or Confirm, each of which unlocks. Success runs the
 * stored callback either directly or after a notice, and Confirm locks again only if the user
 * chooses yes.
 */
using System;
using UI;

public abstract class UserAction
{
    Action _onSuccess;

    public void Execute(Action onSuccess = null)
    {
        // Stored per instance, so a later Execute on the same object replaces it.
        _onSuccess = onSuccess;

        UIController.Instance.Lock();
        OnExecute();
    }

    protected abstract void OnExecute();

    protected void Success()
    {
        UIController.Instance.Unlock();

        if (_onSuccess != null)
        {
            _onSuccess();
        }
    }

    protected void Success(string message)
    {
        UIController.Instance.Unlock();
        UIController.Instance.Notify(message, _onSuccess);
    }

    protected void Error(string message)
    {
        UIController.Instance.Unlock();
        UIController.Instance.Notify(message, null);
    }

    protected void Error(Action action)
    {
        UIController.Instance.Unlock();
        action();
    }

    protected void Confirm(string message, Action onYes)
    {
        UIController.Instance.Unlock();

        UIController.Instance.Confirm(message,
            onYes: () =>
            {
                UIController.Instance.Lock();
                onYes();
            });
    }
}
