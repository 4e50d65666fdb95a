// Replaces the pooling system (PoolingSystem) that PoolingSystemExtensions calls: pooled objects, effects and sounds.
using UnityEngine;

public static class PoolingSystem
{
	/// <summary>
	/// Returns the object to its pool: it is only deactivated.
	/// </summary>
	public static void DestroyAPS(GameObject myObject)
	{
		myObject.SetActive(false);
	}

	public static void PlayEffect(GameObject particleEffect, int particlesAmount)
	{
		ParticleSystem particles = particleEffect.GetComponent<ParticleSystem>();
		particles.Emit(particlesAmount);
		particles.Play();
	}

	public static void PlaySound(GameObject soundSource)
	{
		soundSource.GetComponent<AudioSource>().Play();
	}
}
