/*
 * Animates a fill bar. The displayed value curPercent chases the target Percent at a fixed rate.
 * Each step resizes the foreground to that fraction of the bar's own width and shows the rounded
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PercentBar : MonoBehaviour
{
    public RectTransform fg;
    private RectTransform rect;
    private float speed;

    [Range(0f, 1f)]
    public float Percent;
    private float curPercent;

    public Text txtPercent;
    public float TimeToFillFull = 3;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        // Fills the whole bar in TimeToFillFull seconds: with 3, going from 0 to 1 takes 3 s and
        // from 0 to 0.5 takes 1.5 s.
        speed = 1f / TimeToFillFull;
    }

    void Update()
    {
        if (curPercent < Percent)
        {
            curPercent += speed * Time.deltaTime;
            // Clamps so the value never passes the target.
            if (curPercent > Percent)
            {
                curPercent = Percent;
            }

            UpdateBar();
        }
        else if (curPercent > Percent)
        {
            curPercent -= speed * Time.deltaTime;
            if (curPercent < Percent)
            {
                curPercent = Percent;
            }

            UpdateBar();
        }
    }

    private void UpdateBar()
    {
        var size = fg.sizeDelta;
        // Width of 0.42 on a 500-wide bar gives 210, and the label reads 42%.
        size.x = curPercent * rect.sizeDelta.x;
        fg.sizeDelta = size;

        txtPercent.text = Mathf.RoundToInt(curPercent * 100) + "%";
    }

    /// <summary>
    /// Jumps straight to empty with no animation.
    /// </summary>
    public void Reset()
    {
        Percent = 0;
        curPercent = 0;

        UpdateBar();
    }
}
