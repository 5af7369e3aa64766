/// <summary>
/// Birds move and recycle like pickups.
/// </summary>
public class BirdSc : PickUpMoving
{
}
