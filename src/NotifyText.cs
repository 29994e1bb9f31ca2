/*
 * Floating notice text that scales and fades in, waits delayTime, then fades out and destroys its
 * own GameObject. With moveUp it fades over hideTimeMove while rising topPosition units, then
 * waits TimeDestroy seconds more before destroying; otherwise it fades over hideTime. Each stage
 * starts from the previous tween's completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

public class NotifyText : MonoBehaviour
{
    const float TimeDestroy = 2f;
    public Text txtText;
    public float showTime = 0.2f;
    public float delayTime = 0.2f;
    public float hideTime = 0.1f;
    public float hideTimeMove = 1f;
    public float topPosition = 100f;

    public void Show(string text, bool moveUp)
    {
        txtText.text = text;
        TweenUtil.Scale(txtText.gameObject, Vector3.zero, Vector3.one, showTime, LeanTweenType.easeOutBack);
        TweenUtil.AlphaText(txtText, 0f, 1f, showTime, LeanTweenType.easeOutQuad, () =>
        {
            TweenUtil.Delay(delayTime, () =>
            {
                if (moveUp)
                {
                    TweenUtil.AlphaText(txtText, 1f, 0f, hideTimeMove, LeanTweenType.easeInQuad);
                    // The rise starts from local zero, so with the defaults the text ends 100
                    // units above its parent's origin.
                    TweenUtil.MoveLocal(txtText.gameObject, Vector3.zero, new Vector3(0, topPosition, 0), hideTimeMove, LeanTweenType.easeOutQuad, () =>
                    {
                        TweenUtil.Delay(TimeDestroy, () =>
                        {
                            Destroy(gameObject);
                        });
                    });
                }
                else
                {
                    TweenUtil.AlphaText(txtText, 1f, 0f, hideTime, LeanTweenType.easeInQuad, () =>
                    {
                        Destroy(gameObject);
                    });
                }
            });
        });
    }
}
