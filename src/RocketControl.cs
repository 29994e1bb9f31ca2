/*
 * Pooled rocket. Shoot shows it 3 units ahead of the car. Update then spins the model and moves it
 * forward faster than the car. Past z 100 it is hidden and PlayController is told it has finished.
 * Hide parks it far off with its collider off.
 */
using UnityEngine;

public class RocketControl : ObjectPool
{
    public Transform rocket;
    private BoxCollider boxCollider;

    void Awake()
    {
        gameObject.AddComponent<UpdateCurvedVector>();
        boxCollider = GetComponent<BoxCollider>();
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
            // Spins the child model at 360 × 1.5 = 540 degrees per second around z.
            rocket.transform.Rotate(0, 0, 360 * 1.5f * Time.deltaTime);

            // At 1.3 times car speed: a car at 20 gives 26 units per second.
            var spd = 1.3f * CarControl.Instance.Speed;
            transform.Translate(0, 0, spd * Time.deltaTime);

            if (transform.position.z > 100)
            {
                Hide();
                PlayController.Instance.OnRocketFinish();
            }
        }
    }

    public void Shoot()
    {
        Show();

        transform.position = CarControl.Instance.transform.position + new Vector3(0, 0, 3);
    }
}
