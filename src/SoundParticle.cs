/*
 * Plays a random clip, when sound is enabled, whenever the particle count rises above last frame's
 * count; on the first frame the count must exceed 10.
 */
using UnityEngine;

public class SoundParticle : MonoBehaviour {
	public AudioClip[] soundPlay;
	public ParticleSystem particle;
	public AudioSource sound;
	private int _numberOfParticles = 10;

	void Update() {
		int  soNewParticlesThisFrame = particle.particleCount;
		if (soNewParticlesThisFrame > _numberOfParticles) {
			if (GameSetting.Instance.SoundEnable) {
				sound.PlayOneShot (soundPlay[Random.Range (0, soundPlay.Length)]);
			}
		}
		_numberOfParticles =  soNewParticlesThisFrame;
	}
}
