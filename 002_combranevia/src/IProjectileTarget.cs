using com.branevia.physics;

/// <summary>
/// Projectile target interface.
/// </summary>
public interface IProjectileTarget
{
	/// <summary>
	/// Projectiles the update.
	/// </summary>
	/// <param name='p'>
	/// Projectile reference.
	/// </param>
	void ProjectileUpdate(Projectile p);

	/// <summary>
	/// This method is called when hit something.
	/// </summary>
	/// <param name='p'>
	/// Projectile reference.
	/// </param>
	void ProjectileCollision(Projectile p);
}
