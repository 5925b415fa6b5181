/// <summary>
/// Pool of pickups, crates and bases.
/// </summary>
public class ObjectPool : Pool<ObjectPool>
{
}
