/// <summary>
/// Model type for per-stage player records, with no fields.
/// </summary>
public class UserStage : Model
{ }
