/*
 * The car shown while the car popup is open: hidden until Show, and LoadCar picks the car shown.
 */
public class CarSelectController : MonoReference<CarSelectController>
{
    public string CarId { get; private set; }

    public override void OnAwake()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void LoadCar(string carId)
    {
        CarId = carId;
    }
}
