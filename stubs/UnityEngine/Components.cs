// The stand-in for the Unity engine: camera, meshes, materials, textures, audio, animation, physics.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first camera of the scene's live objects.
		public static Camera main
		{
			get
			{
				// This takes the first Camera on an active object, with no tag or enabled check,
				// unlike Unity, which returns the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.active && !go.destroyed) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// A perspective projection: z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((2f * p.x / Screen.width - 1f) * w, (2f * p.y / Screen.height - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Texture : Object
	{
		public int width = 128, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// SetPixel and Apply do nothing here, so no pixels are ever stored, whereas in Unity they
		/// write and upload pixel data.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Font : Object { }
	public class GUISkin : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; renderQueue = source.renderQueue; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;

		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } }
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}
		// The first use of material(s) gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++) shared[i] = new Material(shared[i]);
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
		}
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public int vertexCount { get { return verts.Length; } }
		public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0]; }
		/// <summary>
		/// Empty here: no bounds are kept, while Unity recomputes them from the vertices.
		/// </summary>
		public void RecalculateBounds() { }
		internal Mesh Copy() { Mesh m = (Mesh)MemberwiseClone(); m.destroyed = false; return m; }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool own;
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
		// The first use of mesh gives the filter its own copy of sharedMesh.
		public Mesh mesh
		{
			get
			{
				if (!own && shared != null) { shared = shared.Copy(); own = true; }
				return shared;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		float left = -1f;

		public bool isPlaying { get { return left >= 0f; } }
		public void Play()
		{
			left = clip != null ? clip.length : 0f;
			Engine.Report("audio " + (clip != null ? clip.name : "(none)"));
		}
		public void Stop() { left = -1f; }
		internal override void Tick(float dt)
		{
			if (left < 0f) return;
			left -= dt;
			if (left <= 0f) left = loop && clip != null ? clip.length : -1f;
		}
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		// Host side: the scene names the clips the character has.
		public AnimationState AddState(string name)
		{
			AnimationState s = new AnimationState { name = name };
			states[name] = s;
			return s;
		}
		public AnimationState this[string name]
		{
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}
		public string current { get { return playing != null ? playing.name : ""; } }
		public bool Play(string name) { return Switch(name); }
		public void CrossFade(string name) { Switch(name); }

		bool Switch(string name)
		{
			AnimationState s = this[name];
			if (s == null || s == playing) return s != null;
			if (playing != null) playing.time = 0f;
			playing = s;
			s.time = 0f;
			Engine.Report("anim " + gameObject.name + " " + name);
			return true;
		}
		internal override void Tick(float dt) { if (playing != null) playing.time += dt * playing.speed; }
		internal override void Copied()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in states.Values) copy[s.name] = new AnimationState { name = s.name, speed = s.speed, time = s.time };
			playing = playing != null ? copy[playing.name] : null;
			states = copy;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		// A force over one frame.
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float worldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	// Moves the bodies, then tells both objects when two spheres start or stop overlapping.
	internal static class Physics
	{
		internal static readonly HashSet<KeyValuePair<SphereCollider, SphereCollider>> contacts = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();

		/// <summary>
		/// Only SphereColliders collide here, and overlapping bodies pass through each other with
		/// no response, unlike Unity's physics, which resolves contacts for every collider shape.
		/// </summary>
		internal static void Step(IList<GameObject> objects)
		{
			List<SphereCollider> colliders = new List<SphereCollider>();
			foreach (GameObject go in new List<GameObject>(objects))
			{
				if (go.destroyed || !go.active) continue;
				Rigidbody rb = go.rigidbody;
				if (rb != null && !rb.isKinematic)
				{
					if (rb.useGravity) rb.velocity += new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
					go.transform.position += rb.velocity * Time.deltaTime;
				}
				SphereCollider c = go.GetComponent<SphereCollider>();
				if (c != null) colliders.Add(c);
			}
			HashSet<KeyValuePair<SphereCollider, SphereCollider>> now = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.worldRadius + b.worldRadius)
						now.Add(new KeyValuePair<SphereCollider, SphereCollider>(a, b));
				}
			foreach (KeyValuePair<SphereCollider, SphereCollider> p in now)
				if (contacts.Add(p))
				{
					Engine.Report("hit " + p.Key.gameObject.name + " " + p.Value.gameObject.name);
					Tell(p, "OnCollisionEnter");
				}
			foreach (KeyValuePair<SphereCollider, SphereCollider> p in new List<KeyValuePair<SphereCollider, SphereCollider>>(contacts))
				if (!now.Contains(p))
				{
					contacts.Remove(p);
					if (p.Key && p.Value) Tell(p, "OnCollisionExit");
				}
		}

		static void Tell(KeyValuePair<SphereCollider, SphereCollider> p, string message)
		{
			Engine.SendMessage(p.Key.gameObject, message, new Collision { gameObject = p.Value.gameObject });
			Engine.SendMessage(p.Value.gameObject, message, new Collision { gameObject = p.Key.gameObject });
		}
	}
}
