// Engine stand-in (not the engine, no sound device, no animation or particle system): audio
// sources and clips record each sound played through the host's output; Animation keeps the
// clips a scene gives and the one last cross-faded; ParticleEmitter keeps its emit switch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		static void Played(AudioClip clip, string how) { Host.Print("sound: " + (clip ? clip.name : "(none)") + how); }
		public void Play() { Played(clip, ""); }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Played(clip, ""); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Played(clip, " at " + position); }
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public string playing;

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			clips.Add(clip);
		}
		public void CrossFade(string animation, float fadeLength) { playing = animation; }
		public AnimationState this[string name]
		{
			get { return clips.Where(c => c.name == name).Select(c => new AnimationState { length = c.length }).FirstOrDefault(); }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
