/*
 * Plays and stops the game's sounds: callers pass a Sound value, and Play or Stop acts on the
 * matching AudioSource field. Play does nothing while PreferenceManager reports sound as off. Both
 * methods log any exception thrown by the sources with Debug.Log instead of passing it on.
 */
using UnityEngine;
using System;
using System.Collections;

public class Tank3DSoundManager : MonoBehaviour
{
    public enum Sound
    {
        TurretFire,
        TankFire,
        HitExplosion,
        Garage,
        TankMove,
        Purchase,
		GunFire,
    }

    public AudioSource TurretFire;
    public AudioSource TankFire;
    public AudioSource HitExplosion;
    public AudioSource Garage;
    public AudioSource TankMove;
    public AudioSource Purchase;
	public AudioSource GunFire;
    public AudioSource CoinsDrop;

    private float MoveVolume = 0.6f;
    
    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void Play(Sound sound)
    {
        // Checked on every call, so turning sound off affects the next Play; sounds already
        // playing are not stopped here.
        if (PreferenceManager.getSoundStatus() == false)
            return;

        try
        {
            if (sound == Sound.TurretFire)
            {
                // PlayOneShot layers each shot over any still sounding on the same source, so
                // rapid fire does not cut earlier shots short.
                TurretFire.PlayOneShot(TurretFire.clip);
            }
            if (sound == Sound.TankFire)
            {
                TankFire.PlayOneShot(TankFire.clip);
            }
			if (sound == Sound.GunFire)
			{
				GunFire.PlayOneShot(GunFire.clip);
			}
            if (sound == Sound.HitExplosion)
            {
                HitExplosion.PlayOneShot(HitExplosion.clip);
            }
            if (sound == Sound.Garage)
            {
                // Garage sounds 0.5 s after the call and again 3 s later, 3.5 s in total.
                StartCoroutine(DelayedPlay(Garage, 0.5f, 3f));
            }
            if (sound == Sound.TankMove)
            {
                // Play() restarts a source from the beginning, so the isPlaying check keeps
                // repeated calls from restarting the engine sound.
                if (TankMove.isPlaying == false)
                    TankMove.Play();
            }
            if (sound == Sound.Purchase)
            {
                Purchase.PlayOneShot(Purchase.clip);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

    }

    /// <summary>
    /// Plays the source's own clip after delay seconds, then again after a further repeatDelay seconds.
    /// </summary>
    IEnumerator DelayedPlay(AudioSource source, float delay, float repeatDelay)
    {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(source.clip);

        yield return new WaitForSeconds(repeatDelay);
        source.PlayOneShot(source.clip);
    }

    public void Stop(Sound sound)
    {
        try
        {
            if (sound == Sound.TurretFire)
            {
                TurretFire.Stop();
            }
            if (sound == Sound.TankFire)
            {
                TankFire.Stop();
            }
            if (sound == Sound.HitExplosion)
            {
                HitExplosion.Stop();
            }
            if (sound == Sound.Garage)
            {
                Garage.Stop();
            }
            if (sound == Sound.TankMove)
            {
                TankMove.Stop();
            }
			if (sound == Sound.GunFire)
			{
				GunFire.Stop();
			}
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
