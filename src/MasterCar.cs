/// <summary>
/// Car record: its Cost and its Gun, which sets the rocket count for a play.
/// </summary>
public class MasterCar : Model
{
    public int Cost { get; set; }

    public int Gun { get; set; }
}
