/*
 * An item that shows the data set on it.
 */
using UnityEngine;

public abstract class BaseElement : MonoBehaviour
{
    object data;

    public void SetData(object data)
    {
        this.data = data;
        OnSetData(data);
    }

    public object GetData()
    {
        return data;
    }

    protected abstract void OnSetData(object data);
}
