/*
 * A pooled coin of a wave: it comes towards the car at the car's speed, bends with the road and
 * is hidden once it has passed GameConst.STOP_POSITION_Z.
 */
using UnityEngine;

public class CoinControl : ObjectPool
{
    private BoxCollider boxCollider;

    void Awake()
    {
        gameObject.AddComponent<UpdateCurvedVector>();
        boxCollider = GetComponent<BoxCollider>();
    }

    public void StartWave(Vector3 position)
    {
        Show();
        transform.position = position;
    }

    public override void Show()
    {
        base.Show();
        boxCollider.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();
        transform.position = new Vector3(1000, 0, 0);
        boxCollider.enabled = false;
    }

    void Update()
    {
        if (IsVisible)
        {
            transform.Translate(0, 0, -CarControl.Instance.Speed * Time.deltaTime);

            if (transform.position.z < GameConst.STOP_POSITION_Z)
            {
                Hide();
            }
        }
    }
}
