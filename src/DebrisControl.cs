/*
 * Plays a short dust-and-pebble burst for a broken block from four child particle emitters, then
 * clears it and hands the object back through MinerBlocks.removeDebris. Awake must have found the
 * emitters before resetDebris fires the burst and schedules destroySelf.
 */
using UnityEngine;

public class DebrisControl : MonoBehaviour {
	public MinerBlocks.BlockTypes blockType; 
	protected ParticleEmitter mainDust;
	protected ParticleEmitter dustBack;
	
	protected ParticleEmitter mainPeebles;
	protected ParticleEmitter peeblesBack;
	/// <summary>
	/// Seconds between the burst in resetDebris and the cleanup in destroySelf.
	/// </summary>
	public float destroyTime = 5.0f; 
	
	// Use this for initialization
	void Awake () {
		mainDust = transform.Find("DustStormMain").GetComponent<ParticleEmitter>();
		mainPeebles = transform.Find("DustStormPeebles").GetComponent<ParticleEmitter>();
		
		dustBack = transform.Find("DustBack").GetComponent<ParticleEmitter>();
		peeblesBack = transform.Find("PeeblesBack").GetComponent<ParticleEmitter>();
		
		//Stop emitting particles
		mainDust.particleEmitter.emit = mainPeebles.particleEmitter.emit = false;
		// With emit off, the emitters make particles only through the explicit Emit bursts in
		// resetDebris.
		dustBack.particleEmitter.emit = peeblesBack.particleEmitter.emit = false;				
		Debug.Log(mainDust);
	}
	
	void destroySelf () {
		
		//Clear all particles
		mainPeebles.ClearParticles();
		mainDust.ClearParticles();
		dustBack.ClearParticles();
		peeblesBack.ClearParticles();
		
		// Particles are cleared first so nothing from this burst lingers when the object is passed
		// back, keyed by its block type cast to int.
		MinerBlocks.removeDebris((int)blockType, this.gameObject);
	}

	void resetDebris () {
		// Each call schedules its own cleanup, so with the default 5 seconds the burst of 80, 40,
		// 20 and 40 particles is cleared 5 seconds later.
		Invoke("destroySelf",destroyTime); 
		mainPeebles.Emit(80);
		mainDust.Emit(40);
		dustBack.Emit(20);
		peeblesBack.Emit(40);
	}	
	
	// Update is called once per frame
	void Update () {
	}
}
