/*
 * Common base of Screen, Popup and Element: UIController calls OnCreate once after creating the
 * view, OnShow each time it is shown and OnHide each time it is hidden.
 */
using UnityEngine;

namespace UI
{
    public class View : MonoBehaviour
    {
        public virtual void OnCreate()
        {
        }

        public virtual void OnShow(params object[] param)
        {
        }

        public virtual void OnHide()
        {
        }
    }

    public class Screen : View
    {
    }

    public class Element : View
    {
    }

    public class Popup : View
    {
        public void Close(System.Action onClosed = null)
        {
            UIController.Instance.ClosePopup(this, onClosed);
        }
    }
}
