using UnityEngine;
/// <summary>
/// Extension methods to call for Pooling of a GameObject
/// </summary>
public static class PoolingSystemExtensions
{
    /// <summary>
    /// Destroy the specified GameObject in the caller from the scene
    /// ==> this method will be called in the gamobject that wants to destroy itself
    /// 
    ///     this.DestroyAPS();      //  destroy this gameobject
    /// 
    /// </summary>
    public static void DestroyAPS(this GameObject myobject)
    {
        PoolingSystem.DestroyAPS(myobject);
    }

    /// <summary>
    /// Plays a pooled particle effect straight from its GameObject; PoolingSystem gets the amount
    /// unchanged.
    /// </summary>
    public static void PlayEffect(this GameObject particleEffect, int particlesAmount)
    {
        PoolingSystem.PlayEffect(particleEffect, particlesAmount);
    }

    public static void PlaySound(this GameObject soundSource)
    {
        PoolingSystem.PlaySound(soundSource);
    }
}
