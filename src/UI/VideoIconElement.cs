/*
 * Element that offers a free-coin reward video. Its label is set once in Start. Each show slides
 * the icon in from the right, and a click opens the video reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class VideoIconElement : Element
    {
        public GameObject move;
        public Text number;

        void Start()
        {
            number.text = string.Format("{0} Free\nCoin", 400);
        }

        public override void OnShow(params object[] data)
        {
            base.OnShow(data);

            var position = move.transform.localPosition;
            // Placed off to the right each time it is shown.
            position.x = 200;
            move.transform.localPosition = position;

            this.After(0.5f, () =>
            {
                // Half a second later it eases back to x 0 with LeanTween's easeOutBack overshoot,
                // keeping the captured y and z.
                position.x = 0;
                TweenUtil.MoveLocal(move, move.transform.localPosition,
                    position, 0.5f, easeType: LeanTweenType.easeOutBack);
            });
        }

        public void PlayVideo()
        {
            UIController.Instance.ShowPopup<VideoRewardPopup>();
        }
    }
}
