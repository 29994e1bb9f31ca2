/*
 * Base of the game controller: kept across scene loads, Start calls OnStart, LoadScene loads a
 * scene in single mode and calls back once the new scene's objects have started.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControllerBase<T> : MonoReference<T> where T : GameControllerBase<T>
{
    public bool InternetConnected
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public override void OnAwake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    public void LoadScene(string name, Action onLoaded = null)
    {
        SceneManager.LoadScene(name, LoadSceneMode.Single);
        if (onLoaded != null)
        {
            StartCoroutine(WaitLoaded(onLoaded));
        }
    }

    IEnumerator WaitLoaded(Action onLoaded)
    {
        yield return null;
        onLoaded();
    }
}
