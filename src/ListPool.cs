/*
 * A fixed-size object pool. ObjectPool marks an object as in use only through IsVisible, which
 * Show and Hide set. ListPool creates max hidden children of a prefab up front and hands out
 * hidden ones, so an object returns to the pool by calling Hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public bool IsVisible { get; set; }

    public virtual void Show()
    {
        IsVisible = true;
    }

    public virtual void Hide()
    {
        IsVisible = false;
    }
}

public class ListPool<T> where T : ObjectPool
{
    private List<T> list = new List<T>();

    public void Add(T prefab, Transform parent, int max)
    {
        for (int i = 0; i < max; i++)
        {
            var child = prefab.AddChild<T>(parent);
            // Hidden at creation so every pooled object starts out available.
            child.Hide();

            list.Add(child);
        }
    }

    public T FindOne()
    {
        for (int i = 0; i < list.Count; i++)
        {
            var p = list[i];
            if (!p.IsVisible)
            {
                return p;
            }
        }

        // Returned when every pooled object is visible; nothing new is created here.
        return null;
    }

    public List<T> AvailableList()
    {
        var list = new List<T>();

        for (int i = 0; i < this.list.Count; i++)
        {
            var p = this.list[i];
            if (!p.IsVisible)
            {
                list.Add(p);
            }
        }

        return list;
    }
}
