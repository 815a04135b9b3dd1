using UnityEngine;

public class SFX3D : MonoBehaviour {
	public AudioClip[] clips;

	public void Initialize (int clip, float pitch, float volume) {
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = clips[clip];
		source.pitch = pitch;
		source.volume = volume;
		source.Play ();
		Destroy (gameObject, clips[clip].length / pitch);
	}
}
