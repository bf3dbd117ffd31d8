namespace com.branevia.display
{
/// <summary>
/// Collisions behaviors.
/// </summary>
    public enum CollisionState { ENTER = 0, EXIT = 1, STAY = 2, PARTICLE = 3 , CONTROLLER = 4}
}
