// Stand-in for the Unity engine: camera, animation, particles, renderers, audio and assets. Nothing is drawn
// or heard: each keeps the state the scripts set, sounds print their clip's name, and assets are named placeholders.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The plain view: this many units wide at any depth, as tall as the screen's shape gives.</summary>
		public float viewWidth = 100;
		float ViewHeight { get { return viewWidth * Screen.height / Screen.width; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(p.x / viewWidth + 0.5f, p.y / ViewHeight + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * viewWidth, (position.y - 0.5f) * ViewHeight, position.z);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>The last trigger set, for the host's show.</summary>
		public string lastTrigger;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		/// <summary>
		/// Only records the name: no state machine runs here, so a trigger is never used up by a
		/// transition as it is in Unity.
		/// </summary>
		public void SetTrigger(string name) { lastTrigger = name; }

		public override string ToString()
		{
			StringBuilder s = new StringBuilder(name + " animator:");
			foreach (KeyValuePair<string, bool> b in bools) s.Append(" " + b.Key + "=" + b.Value);
			return s.Append(" trigger=" + lastTrigger).ToString();
		}
	}

	public class AnimationState { public float time; }

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets the flag: unlike Unity, no clip plays and AnimationState.time changes only
		/// when a script sets it.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>The particle system's own renderer, as Unity's ParticleSystemRenderer beside it.</summary>
		public new Renderer renderer { get { return GetComponent<ParticleSystemRenderer>() ?? gameObject.AddComponent<ParticleSystemRenderer>(); } }
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public int sortingLayerID;
		public int sortingOrder;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material(name)); } set { ownMaterial = value; } }
	}
	public class ParticleSystemRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class Material : Object
	{
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}
	public class Texture : Object { public Texture(string name) { this.name = name; } }
	public class Mesh : Object { public Mesh(string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() { Sound(clip, loop); }
		/// <summary>
		/// volumeScale is ignored here; Unity scales the one-shot sound's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { Sound(clip, false); }
		static void Sound(AudioClip clip, bool loop)
		{
			if (clip != null && AudioListener.volume > 0) Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}
	}

	public static class AudioListener { public static float volume = 1; }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Only marks each object static; Unity merges the objects' meshes for static batching.
		/// </summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { foreach (GameObject go in gos) go.isStatic = true; }
	}
}
