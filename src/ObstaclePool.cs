/// <summary>
/// Pool of hazards: rocks, birds, tornadoes, fireballs and the like.
/// </summary>
public class ObstaclePool : Pool<ObstaclePool>
{
}
