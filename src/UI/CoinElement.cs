/*
 * Subscribes to UserInfo record "1" and shows the formatted coin count on each change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class CoinElement : Element
    {
        public Text number;

        void Start()
        {
            UserData.Instance.OnDataChange<UserInfo>("1", info =>
            {
                number.text = Formatter.FormatNumber(info.Coin);
            }, this);
        }
    }
}
