namespace com.branevia.display
{
/// <summary>
/// Joint state for components. See ControllerJoint and Swivel.
/// </summary>
    public enum JointState { BREAK = 0 }

}
