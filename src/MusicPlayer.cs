using UnityEngine;

/// <summary>
/// Background music. The first player outlives scene loads; one that a later scene brings destroys
/// itself.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer Instance;
	public static bool Enabled = true;
	
	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void PlayRandomTrack () {
		if (!Enabled)
			return;
		Object[] tracks = Resources.LoadAll("Music");
		AudioSource source = GetComponent<AudioSource>();
		source.clip = tracks[Random.Range(0, tracks.Length)] as AudioClip;
		source.Play();
	}
}
