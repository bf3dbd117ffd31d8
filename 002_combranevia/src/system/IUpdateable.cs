namespace com.branevia.system
{
	/// <summary>
	/// Interface to define an updateable object.
	/// </summary>
	public interface IUpdateable
	{
		/// <summary>
		/// Called by the owner each update step, with no time argument.
		/// </summary>
		void Update();	
	}
}
