/*
 * Base for components that show the translation of Key: Start applies it and registers with
 * Localize so language switches reapply it, and OnDestroy unregisters.
 */
using UnityEngine;

public abstract class LocalizeComponent : MonoBehaviour
{
    public string Key;

    protected abstract void OnUpdate(string text);

    private void Start()
    {
        if (!string.IsNullOrEmpty(Key))
        {
            CheckUpdate();
            Service<Localize>.Instance.AddComponent(this);
        }
    }

    private void OnDestroy()
    {
        if (!string.IsNullOrEmpty(Key))
        {
            Service<Localize>.Instance.RemoveComponent(this);
        }
    }

    public void CheckUpdate()
    {
        string text = Service<Localize>.Instance.Get(Key);
        // Missing keys come back empty, leaving the current text unchanged.
        if (!string.IsNullOrEmpty(text))
        {
            OnUpdate(text);
        }
    }
}
