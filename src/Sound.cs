using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named sound; its clip is the AudioClip at Resources "Sounds/&lt;name&gt;". Each Play puts an
/// AudioSource on a new object at the position: a local sound (the client player's own) plays in
/// 2-D, any other fades with distance. Update, run every client frame, removes the objects of
/// sounds that have played out.
/// </summary>
public class Sound
{
	private const string SOUNDS = "Sounds/";
	private static readonly Dictionary<string, Sound> byName = new Dictionary<string, Sound>();
	private static readonly List<SoundSource> playing = new List<SoundSource>();

	public string Name { get; }
	public AudioClip Clip { get; }

	private Sound(string name)
	{
		Name = name;
		Clip = Resources.Load<AudioClip>(SOUNDS + name);
	}

	public static Sound GetByName(string name)
	{
		if (!byName.TryGetValue(name, out Sound sound))
		{
			sound = new Sound(name);
			byName.Add(name, sound);
		}
		return sound;
	}

	public static SoundSource Play(string name, Vector2 pos)
	{
		return GetByName(name).Play(pos);
	}

	public SoundSource Play(Vector2 pos)
	{
		return Play(pos, 1f, false);
	}

	public SoundSource Play(bool local)
	{
		return Play(Vector2.zero, 1f, local);
	}

	public SoundSource Play(Vector2 pos, bool local)
	{
		return Play(pos, 1f, local);
	}

	public SoundSource Play(Vector2 pos, float volume, bool local)
	{
		GameObject go = new GameObject(SOUNDS + Name);
		go.transform.position = pos;
		PlayAS(go, local).volume = volume;
		SoundSource source = go.AddComponent<SoundSource>();
		source.TimeLeft = Clip.length;
		playing.Add(source);
		return source;
	}

	/// <summary>
	/// Plays on an AudioSource added to the given object, which keeps it.
	/// </summary>
	public AudioSource PlayAS(GameObject go, bool local)
	{
		AudioSource audioSource = go.AddComponent<AudioSource>();
		audioSource.clip = Clip;
		audioSource.spatialBlend = local ? 0f : 1f;
		audioSource.Play();
		return audioSource;
	}

	public static void Update(float deltaTime)
	{
		for (int i = playing.Count - 1; i >= 0; i--)
		{
			SoundSource source = playing[i];
			source.TimeLeft -= deltaTime;
			if (source.TimeLeft <= 0 || !source)
			{
				source.Stop();
				playing.RemoveAt(i);
			}
		}
	}
}
