using System;
using UnityEngine;
using com.branevia.events;

namespace com.branevia.physics
{
	/// <summary>
	/// Event type used by projectiles.
	/// </summary>
	public enum ProjectileEventType
	{	
		HIT_GROUND = 0,
		UPDATE = 1,
		HIT_COLLIDER = 2,
		SLEEP = 3
	}
	
	/// <summary>
	/// Delegate event type.
	/// </summary>
	public delegate void ProjectileEventHandler(ProjectileEvent p_evt);

	/// <summary>
	/// Used to create events for projectile.
	/// </summary>
	public class ProjectileEvent : BaseEvent
	{
		public ProjectileEventType type;
		
		public ProjectileEvent(ProjectileEventType p_type) : base((int)p_type)
		{
			type = p_type;
		}		
	}
	
	/// <summary>
	/// Gets projectile events. 
	/// HIT_GROUND - on hit ground;
	/// UPDATE - on update frame;
	/// HIT_COLLIDER - on hit something else;
	/// SLEEP - on sleep.
	/// </summary>
	public class Projectile : EventDispatcher<ProjectileEventType, ProjectileEventHandler>
	{
		/// <summary>
		/// startPosition, v0 and acceleration define the whole path; Sample derives position from
		/// them, not from stepped integration.
		/// </summary>
		public Vector3 v0;
		public Vector3 startPosition;
		public Vector3 acceleration;

		/// <summary>
		/// Projectile target handler.
		/// </summary>
		private IProjectileTarget target;
		
		/// <summary>
		/// Time of execution.
		/// </summary>
		public float executionTime;
		
		public Vector3  currentSpeed 
		{
			// Velocity at executionTime under constant acceleration; setting it replaces v0 only,
			// so the time already elapsed still applies.
			get { return v0 + acceleration * executionTime; }
			set { v0 = value; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Projectile"/> class.
		/// </summary>
		/// <param name='p_target'>
		/// Projectile target handler. 
		/// </param>
		/// <param name='p_startPos'>
		/// Position where it will start.
		/// </param>
		public Projectile(IProjectileTarget p_target, Vector3 p_startPos) : this(p_target, p_startPos, Vector3.zero, Physics.gravity)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Projectile"/> class.
		/// </summary>
		/// <param name='p_target'>
		/// Projectile target handler.
		/// </param>
		/// <param name='p_startPos'>
		/// Position where it will start.
		/// </param>
		/// <param name='p_startSpeed'>
		/// Initial speed.
		/// </param>
		public Projectile(IProjectileTarget p_target, Vector3 p_startPos, Vector3 p_startSpeed) : this(p_target, p_startPos, p_startSpeed, Physics.gravity)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Projectile"/> class.
		/// </summary>
		/// <param name='p_target'>
		/// Projectile target handler.
		/// </param>
		/// <param name='p_startPos'>
		/// Position where it will start.
		/// </param>
		/// <param name='p_startSpeed'>
		/// Initial speed.
		/// </param>
		/// <param name='p_acceleration'>
		/// Initial acceleration.
		/// </param>
		public Projectile(IProjectileTarget p_target, Vector3 p_startPos, Vector3 p_startSpeed, Vector3 p_acceleration)
		{
			acceleration = p_acceleration;
			v0 = p_startSpeed;
			startPosition = p_startPos;
			target = p_target;
		}
		
		/// <summary>
		/// Update the specified p_deltaTime.
		/// </summary>
		/// <param name='p_deltaTime'>Time of execution.</param>
		public void Update(Single p_deltaTime)
		{
			// Time only accumulates; the target is then asked for collision first and update
			// second each step.
			executionTime += p_deltaTime;
			if (target != null) {
				target.ProjectileCollision(this);
				target.ProjectileUpdate(this);
			}
		}
		
		/// <summary>
		/// Sample this projectile in current time.
		/// </summary>	
		public Vector3 Sample() {
			return Sample(executionTime);
		}
		
		/// <summary>
		/// Sample this projectile in time.
		/// </summary>	
		public Vector3 Sample(float time) {
			// Constant-acceleration position p0 + v0·t + ½·a·t², e.g. v0 10 up, gravity -9.81, t 1
			// gives about 5.1 up.
			return startPosition + time * (v0 + acceleration * time * 0.5f);
		}
	}
}
