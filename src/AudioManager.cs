/*
 * Plays the game's sound effects and background music. Start fills the music list, starts a track,
 * then hooks the effect methods onto MisterMinerPrototype's mining, block-destroyed and pickup
 * events. Each effect plays once as a clip at the event position, while music runs through the
 * main camera's audio source.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;
	
	public AudioClip AudioBlockExplode;
	public AudioClip AudioMineBlock;
	public AudioClip AudioJump;
	public AudioClip AudioPickup;
	
	public AudioClip MainMusic;
	public AudioClip SecondaryMusic;
	
	MisterMinerPrototype mm;
	
	
	List<AudioClip> MusicList = new List<AudioClip>();
	
	// Use this for initialization
	void Start ()
	{
		if(!Instance) Instance = this;
		
		MusicList.Add(MainMusic);
		MusicList.Add(SecondaryMusic);
		
		// Index 1 selects SecondaryMusic. The list is filled just above, since an empty list would
		// clamp the index to -1.
		PlayMusic(1);
		
		mm = MisterMinerPrototype.Instance;
		mm.onMineBlock += MineBlock;
		mm.onBlockDestroyed += BlockExplode;
		mm.onGetPickup += Pickup;
		mm.onLineClear += onLineClear;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Jump(Vector3 pos){
		AudioSource.PlayClipAtPoint(AudioJump, pos);
	}
	
	public void BlockExplode(Vector3 pos, int blockType){
		AudioSource.PlayClipAtPoint(AudioBlockExplode, pos);
	}
	
	
	public void MineBlock(Vector3 pos){
		AudioSource.PlayClipAtPoint(AudioMineBlock, pos);
	}
	
	public void Pickup(int pickupType, Vector3 pos){
		AudioSource.PlayClipAtPoint(AudioPickup, pos);
	}
	
	public void PlayMusic(int id){
		StopMusic();
		
		// Out-of-range ids go to the nearest track: with two tracks, 5 plays index 1.
		int newId = Mathf.Clamp(id, 0, MusicList.Count-1);
		
		Camera.mainCamera.audio.PlayOneShot(MusicList[newId], 0.1f);
		
		
	}
	
	public void StopMusic(){
		Camera.mainCamera.audio.Stop();
	}
	
	public void onLineClear(int remaining, int currentLevel){
	}
	
}
