using UnityEngine;

/// <summary>
/// The object of one played sound; Stop ends it and removes the object.
/// </summary>
public class SoundSource : MonoBehaviour
{
	/// <summary>
	/// Seconds of the clip left to play.
	/// </summary>
	public float TimeLeft;

	public void Stop()
	{
		if (this)
		{
			GetComponent<AudioSource>().Stop();
			Destroy(gameObject);
		}
	}
}
