/*
 * Plays a one-off fire explosion from four child particle emitters and clears them after a delay.
 * Awake finds the emitters and turns off continuous emission; resetExplosion fires the burst and
 * schedules destroySelf, which clears the particles but leaves the object in place.
 */
using UnityEngine;

public class ExplosionControl : MonoBehaviour {
	protected ParticleEmitter FireExplosion;
	protected ParticleEmitter FireExplosionBlurred;
	
	protected ParticleEmitter FireFlash;
	protected ParticleEmitter FireSparksExplosion;
	/// <summary>
	/// Seconds between the burst in resetExplosion and the particle clear in destroySelf.
	/// </summary>
	public float destroyTime = 5.0f; 
	
	// Use this for initialization
	void Awake () {
		FireExplosion = transform.Find("FireExplosion").GetComponent<ParticleEmitter>();
		FireExplosionBlurred = transform.Find("FireExplosionBlurred").GetComponent<ParticleEmitter>();
		
		FireFlash = transform.Find("FireFlash").GetComponent<ParticleEmitter>();
		FireSparksExplosion = transform.Find("FireSparksExplosion").GetComponent<ParticleEmitter>();
		
		//Stop emitting particles
		FireExplosion.particleEmitter.emit = FireExplosionBlurred.particleEmitter.emit = false;
		// Emission stays off, so particles appear only from the Emit calls in resetExplosion.
		FireFlash.particleEmitter.emit = FireSparksExplosion.particleEmitter.emit = false;
	}
	
	void destroySelf () {
		
		//Clear all particles
		FireExplosion.ClearParticles();
		FireExplosionBlurred.ClearParticles();
		FireFlash.ClearParticles();
		FireSparksExplosion.ClearParticles();
	}
	
	void resetExplosion () {
		// With the default 5 seconds, the 6, 10, 4 and 30 particles emitted here are cleared 5
		// seconds later.
		Invoke("destroySelf",destroyTime); 
		FireExplosion.Emit(6);
		FireExplosionBlurred.Emit(10);
		FireFlash.Emit(4);
		FireSparksExplosion.Emit(30);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
