// The six scenes: objects, the scripts of src/ and the wiring they look up, with blank art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Scenes
{
	/// <summary>
	/// Objects that Shot turns into assets. The list is joined to Engine.Objects in Placeholders,
	/// so the shots' script fields get art as well.
	/// </summary>
	static readonly List<GameObject> assets = new List<GameObject>();

	/// <summary>
	/// The scripts load scenes by these names: SceneStep in Splash names EmeraciteMine, which runs
	/// Title, and the title's controllers name the other four.
	/// </summary>
	public static void Register()
	{
		Scene("Splash", Splash);
		Scene("EmeraciteMine", Title);
		Scene("Viewer", Viewer);
		Scene("Orbit", Orbit);
		Scene("Stroke", Stroke);
		Scene("Catch", Catch);
	}

	static void Scene(string name, Action build)
	{
		// The order matters: assets is emptied first so shots from an earlier load are not filled
		// again, and Placeholders runs last so it sees every object and field that build made.
		Engine.RegisterScene(name, () => { assets.Clear(); build(); Placeholders(); });
	}

	static void Splash()
	{
		MainCamera(0, 0, -10);
		GameObject go = Obj("SceneStep", 0, 0, 0);
		go.AddComponent<SceneStep>().nextSceneString = "EmeraciteMine";
		go.AddComponent<FadeScene>();
	}

	static void Title()
	{
		MainCamera(0, 0, -10);
		ControlMenu menu = Obj("ControlMenu", 0, 0, 0).AddComponent<ControlMenu>();
		menu.controllers = new ControllerScene[] {
			Controller("Start", "Stroke"), Controller("Acceler", "Catch"), Controller("Yuna", "Viewer"), Controller("Quu", "Orbit") };
		// An empty array rather than null, because Art gives nothing for a Transform array, so a
		// null field would stay null.
		menu.destroyOnLoad = new Transform[0];
		Obj("ADBanner", 0, 0, 0).AddComponent<ADBanner>();
	}

	static ControllerScene Controller(string label, string scene)
	{
		ControllerScene c = new ControllerScene();
		c.label = label;
		c.controlScene = scene;
		return c;
	}

	// The treat lies at rest on the camera side of the face; its local Y points at the mouth, so a
	// push meets MouthNear, then Mouth.
	static void Treat(out GameObject chikuwa3, out GameObject atari)
	{
		chikuwa3 = Obj("chikuwa3", 0, 6, -3);
		chikuwa3.transform.rotation = Quaternion.Euler(90, 0, 0);
		Render(chikuwa3, "chikuwa");
		// The hit sphere is a child at the treat's origin, so it moves with it. Its kinematic
		// Rigidbody keeps the physics step from adding gravity or velocity. It also gives the
		// sphere an attachedRigidbody, which Physics.Step needs on one side of a pair before it
		// tests the MouthNear and Mouth spheres, which have none.
		atari = Obj("chikuwa3_atari", 0, 0, 0, chikuwa3.transform);
		atari.AddComponent<SphereCollider>().radius = 0.3f;
		Rigidbody rb = atari.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
	}

	static GameObject Eye(string name, float x, GameObject cam)
	{
		// The sign of x picks both side and turn: EyeL at -0.5 gets a yaw of -10°, EyeR at 0.5
		// gets 10°, both at the Eyes face's height of 6.6.
		GameObject eye = Obj(name, x, 6.6f, -0.6f);
		eye.transform.rotation = Quaternion.Euler(0, x < 0 ? -10 : 10, 0);
		eye.AddComponent<game_lookAt2>().target = cam.transform;
		return eye;
	}

	static void Viewer()
	{
		GameObject cam = MainCamera(0, 6.45f, -14.3f);
		ChikuwaCamera cc = cam.AddComponent<ChikuwaCamera>();
		cc.reset_point = new Vector3(0, 6.45f, 0);
		cc.reset_Distance = 14.3f;
		cc.reset_rot = Quaternion.Euler(10, 0, 0);
		Animation a = Anim(Obj("Character", 0, 0, 0), "p1", "p3", "pp1", "pp3", "ppp1", "ppp3");
		MeshMorpher morpher = Face("Face", 0, 6, 0).AddComponent<MeshMorpher>();
		morpher.a = a;
		morpher.animeS = "p1";
		// Six face keyframes and two for the eyes. Keyframes puts the mouth vertex at y = k, so a
		// blend between keys shows as a mouth height between their indices.
		morpher.m_Meshes = Keyframes(6);
		morpher.eye_Meshes = Keyframes(2);
		Face("Eyes", 0, 6.6f, -0.1f).AddComponent<EyeMorpher>().m_Meshes = Keyframes(2);
		GameObject eyeL = Eye("EyeL", -0.5f, cam), eyeR = Eye("EyeR", 0.5f, cam);
		GameObject chikuwa3, atari;
		Treat(out chikuwa3, out atari);
		cc.look_target = Obj("LookTarget", 0, 0, 0);
		cc.chikuwa_target = Obj("ChikuwaTarget", 0, 6, -4);
		cc.chikuwa2 = Obj("chikuwa2", 0, 6, -4);
		cc.chikuwa_atari = Obj("chikuwa_atari", 0, 6, -4);
		cc.chikuwa3 = chikuwa3;
		cc.chikuwa3_atari = atari;
		moveObject mover = Obj("MoveObject", 0, 0, 0).AddComponent<moveObject>();
		mover.a = a;
		mover.chikuwa = chikuwa3;
		mover.chikuwa_atari = atari;
		mover.lookTarget = cc.look_target;
		mover.eyeL = eyeL;
		mover.eyeR = eyeR;
		mover.audio_a = Audio("audio_a");
		mover.audio_b = Audio("audio_b");
		mover.audio_c = Audio("audio_c");
		// MouthNear is larger and farther out than Mouth. With the hit sphere's 0.3 radius at unit
		// scale, contact starts when its centre is within 0.8 of (0, 6, -1.5) or within 0.6 of (0,
		// 6, -0.5). So a treat pushed along +z from z -3 meets MouthNear at z -2.3 and Mouth at z
		// -1.1.
		Collider("MouthNear", 0, 6, -1.5f, 0.5f).AddComponent<EatChikuwa>();
		Collider("Mouth", 0, 6, -0.5f, 0.3f).AddComponent<EndChikuwa>();
		Menu(1);
		RenderHelpers();
	}

	/// <summary>
	/// Four objects stacked at x 5, y 0 to 3, each with one of the render queue scripts. A count of
	/// 2 gives two materials, each with its own blank texture.
	/// </summary>
	static void RenderHelpers()
	{
		Render(Obj("RenderQueue", 5, 0, 0), "queue", 2).gameObject.AddComponent<SetRenderQueue>();
		SetRenderQueue2 q2 = Render(Obj("RenderQueue2", 5, 1, 0), "queue2", 2).gameObject.AddComponent<SetRenderQueue2>();
		q2.queue = 2450;
		q2.queues = new int[] { 3100 };
		GameObject group = Obj("RenderQueueGroup", 5, 2, 0);
		Render(group, "group");
		// SetRenderQueue_GetChild goes on the group, which has one material, not on the child,
		// which holds two of its own.
		Render(Obj("RenderQueueChild", 0, 1, 0, group.transform), "child", 2);
		group.AddComponent<SetRenderQueue_GetChild>();
		GameObject face = Obj("FaceChage", 5, 3, 0);
		face.AddComponent<MeshFilter>().sharedMesh = Keyframes(1)[0];
		face.AddComponent<MeshRenderer>();
		face.AddComponent<FaceChage>().m_Meshes = Keyframes(2);
	}

	// A character with a Spine-Neck-Head chain facing the camera (-z).
	static HeadLookController Character(Animation a, out Transform head)
	{
		// The 180° yaw turns the root to face -z. The chain offsets are 3, 2 and 1 along local Y,
		// so at unit scale the head sits 6 above the root: at 6 in Orbit, and at -2 + 6 = 4 in
		// Catch.
		GameObject character = a.gameObject;
		character.transform.rotation = Quaternion.Euler(0, 180, 0);
		Transform spine = Obj("Spine", 0, 3, 0, character.transform).transform;
		Transform neck = Obj("Neck", 0, 2, 0, spine).transform;
		head = Obj("Head", 0, 1, 0, neck).transform;
		HeadLookController look = character.AddComponent<HeadLookController>();
		look.rootNode = character.transform;
		BendingSegment segment = new BendingSegment();
		segment.firstTransform = neck;
		segment.lastTransform = head;
		// One bending segment from neck to head. The two joint arrays are empty rather than null,
		// since Art gives them no value.
		look.segments = new BendingSegment[] { segment };
		look.nonAffectedJoints = new NonAffectedJoints[0];
		look.eyeAffectedJoints = new EyeAffectedJoints[0];
		return look;
	}

	static void Orbit()
	{
		GameObject cam = MainCamera(0, 6.45f, -14.3f);
		ZoomPan zoom = cam.AddComponent<ZoomPan>();
		// The reset values match the starting pose: the camera starts 14.3 behind the point (0,
		// 6.45, 0).
		zoom.reset_point = new Vector3(0, 6.45f, 0);
		zoom.reset_Distance = 14.3f;
		Animation a = Anim(Obj("Character", 0, 0, 0), "idle", "idle2", "p2");
		zoom.target = a.gameObject;
		Transform head;
		Character(a, out head);
		// Kept 5 units ahead of the camera as its child, and given the character's object.
		Obj("CursorHit", 0, 0, 5, cam.transform).AddComponent<CursorHit>().headLookT = a.gameObject;
		view_MeshMorpher morpher = Face("Face", 0, 6, -0.5f).AddComponent<view_MeshMorpher>();
		morpher.transform.parent = head;
		morpher.a = a;
		morpher.animeS = "idle";
		morpher.animeS2 = "idle2";
		morpher.eye_OneLoopLength = 0.2f;
		morpher.m_Meshes = Keyframes(6);
		morpher.eye_Meshes = Keyframes(2);
		GameObject cursor = Obj("Cursor", 0.5f, 0.5f, 0);
		GUITexture g = cursor.AddComponent<GUITexture>();
		g.texture = Blank("cursor");
		g.pixelInset = new Rect(0, 0, 32, 32);
		cursor.AddComponent<Cursor>();
		Menu(2);
	}

	static void Stroke()
	{
		GameObject cam = MainCamera(0, 6.45f, -14.3f);
		// Built like Viewer, but with the part1 scripts, four more targets at the ChikuwaTarget
		// spot, two music sources on EatCountGUI, and no render helpers.
		game_ChikuwaCamera_part1 cc = cam.AddComponent<game_ChikuwaCamera_part1>();
		EatCountGUI gui = Obj("EatCountGUI", 0, 0, 0).AddComponent<EatCountGUI>();
		gui.main_bgm = Audio("main_bgm");
		gui.game_bgm = Audio("game_bgm");
		Animation a = Anim(Obj("Character", 0, 0, 0), "p1", "p3", "pp1", "pp3", "ppp1", "ppp3");
		game_MeshMorpher_part1 morpher = Face("Face", 0, 6, 0).AddComponent<game_MeshMorpher_part1>();
		morpher.a = a;
		morpher.animeS = "p1";
		morpher.m_Meshes = Keyframes(6);
		morpher.eye_Meshes = Keyframes(2);
		GameObject eyeL = Eye("EyeL", -0.5f, cam), eyeR = Eye("EyeR", 0.5f, cam);
		GameObject chikuwa3, atari;
		Treat(out chikuwa3, out atari);
		cc.look_target = Obj("LookTarget", 0, 0, 0);
		cc.chikuwa_target = Obj("ChikuwaTarget", 0, 6, -4);
		cc.chikuwa2 = Obj("chikuwa2", 0, 6, -4);
		cc.chikuwa_atari = Obj("chikuwa_atari", 0, 6, -4);
		cc.chikuwa3 = chikuwa3;
		cc.chikuwa3_atari = atari;
		cc.chikuwa33 = Obj("chikuwa33", 0, 6, -4);
		cc.banana = Obj("banana", 0, 6, -4);
		cc.chikuwa22 = Obj("chikuwa22", 0, 6, -4);
		cc.banana2 = Obj("banana2", 0, 6, -4);
		game_moveObject_part1 mover = Obj("MoveObject", 0, 0, 0).AddComponent<game_moveObject_part1>();
		mover.a = a;
		mover.chikuwa = chikuwa3;
		mover.chikuwa_atari = atari;
		mover.lookTarget = cc.look_target;
		mover.eyeL = eyeL;
		mover.eyeR = eyeR;
		mover.audio_a = Audio("audio_a");
		mover.audio_b = Audio("audio_b");
		mover.audio_c = Audio("audio_c");
		Collider("MouthNear", 0, 6, -1.5f, 0.5f).AddComponent<game_EatChikuwa_part1>();
		Collider("Mouth", 0, 6, -0.5f, 0.3f).AddComponent<game_EndChikuwa_part1>();
		Menu(0);
	}

	/// <summary>
	/// The prototype for a launched object: mass 3, a sphere of the default radius and a
	/// chikuwa_moveObject. It is made an asset and kept in assets so that Placeholders fills its
	/// fields.
	/// </summary>
	static GameObject Shot(string name, int layer)
	{
		GameObject shot = Obj(name, 0, 0, 0);
		shot.layer = layer;
		Render(shot, name);
		shot.AddComponent<Rigidbody>().mass = 3;
		shot.AddComponent<SphereCollider>();
		shot.AddComponent<chikuwa_moveObject>();
		Engine.MakeAsset(shot);
		assets.Add(shot);
		return shot;
	}

	static void Catch()
	{
		MainCamera(0, 3, -15);
		Animation a = Anim(Obj("Character", 0, -2, 0.5f), "p1", "p2", "p4", "pp1", "pp2", "pp4", "ppp1", "ppp2", "ppp4");
		Transform head;
		HeadLookController look = Character(a, out head);
		a.gameObject.AddComponent<game_Chikuwa_part1>();
		head.gameObject.AddComponent<SphereCollider>().radius = 0.9f;
		head.gameObject.AddComponent<game_Damege>();
		GameObject launcher = Obj("Launcher", 0, 2.8f, -9.3f);
		launcher.transform.rotation = Quaternion.Euler(90, 0, 0);
		ChikuwaFire fire = launcher.AddComponent<ChikuwaFire>();
		fire.target = Shot("chikuwa", 9);
		fire.target2 = Shot("hammer", 0);
		fire.headLook = look;
		launcher.AddComponent<ChikuwaMove>();
		launcher.AddComponent<ikLimb>();
		launcher.AddComponent<CursorHit2>().headLookT = a.gameObject;
		game_MeshMorpher morpher = Face("Face", 0, 3, 0).AddComponent<game_MeshMorpher>();
		morpher.a = a;
		morpher.animeS = "p1";
		morpher.m_Meshes = Keyframes(5);
		morpher.eye_Meshes = Keyframes(3);
		// The mouth sphere has radius 1 and no Rigidbody, so the physics step tests it only
		// against bodies such as the shots.
		GameObject mouth = Collider("Mouth", 0, 1.3f, 0, 1);
		mouth.transform.rotation = Quaternion.Euler(0, 180, 0);
		GameObject blood = Obj("Blood", 0, 1.3f, -0.5f);
		blood.active = false;
		mouth.AddComponent<game_EatChikuwa>().blood = blood;
		mouth.AddComponent<eatTargetMove>();
		game_moveobject drift = Obj("Drift", 0, 8, 2).AddComponent<game_moveobject>();
		drift.audio_a = Audio("audio_a");
		drift.audio_b = Audio("audio_b");
		drift.audio_c = Audio("audio_c");
		Obj("StartGUI", 0, 0, 0).AddComponent<game_StartGUI>();
		Menu(0);
	}

	/// <summary>
	/// Every playable scene ends with these two: a DeviceMenu given the scene's camera type (Viewer
	/// 1, Orbit 2, Stroke and Catch 0) and a FadeScene.
	/// </summary>
	static void Menu(int cameraType)
	{
		Obj("DeviceMenu", 0, 0, 0).AddComponent<DeviceMenu>().cameraType = cameraType;
		Obj("FadeScene", 0, 0, 0).AddComponent<FadeScene>();
	}

	static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z are local to it; with no parent
		// they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static GameObject MainCamera(float x, float y, float z)
	{
		GameObject cam = Obj("Main Camera", x, y, z);
		cam.AddComponent<Camera>();
		return cam;
	}

	static GameObject Face(string name, float x, float y, float z)
	{
		GameObject face = Obj(name, x, y, z);
		face.AddComponent<MeshFilter>();
		// The texture is named by the lowercased name, so Face gives face and Eyes gives eyes. The
		// MeshFilter starts without a mesh.
		Render(face, name.ToLower());
		return face;
	}

	static GameObject Collider(string name, float x, float y, float z, float radius)
	{
		GameObject go = Obj(name, x, y, z);
		go.AddComponent<SphereCollider>().radius = radius;
		return go;
	}

	static Animation Anim(GameObject go, params string[] states)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string s in states) a.AddState(s);
		return a;
	}

	static GameObject Audio(string name)
	{
		GameObject go = Obj(name, 0, 0, 0);
		// Each sound object gets a one-second clip named after it, so Play reports that name.
		go.AddComponent<AudioSource>().clip = new AudioClip(name, 1f);
		return go;
	}

	static MeshRenderer Render(GameObject go, string texture, int count = 1)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		Material[] materials = new Material[count];
		for (int i = 0; i < count; i++)
		{
			materials[i] = new Material();
			// With "queue" and count 2, the materials are named queue0 and queue1, and each gets
			// its own blank texture named queue.
			materials[i].name = texture + i;
			materials[i].mainTexture = Blank(texture);
		}
		r.sharedMaterials = materials;
		return r;
	}

	// Placeholder meshes: vertex 0 the mouth at (0,k,0), vertex 1 the eye at (0,20+k,0).
	static Mesh[] Keyframes(int n)
	{
		Mesh[] meshes = new Mesh[n];
		for (int k = 0; k < n; k++)
		{
			meshes[k] = new Mesh();
			meshes[k].name = "key" + k;
			meshes[k].vertices = new Vector3[] { new Vector3(0, k, 0), new Vector3(0, 20 + k, 0) };
			meshes[k].uv = new Vector2[] { Vector2.zero, Vector2.zero };
			meshes[k].triangles = new int[] { 0, 1, 0 };
		}
		return meshes;
	}

	static Texture2D Blank(string name)
	{
		Texture2D t = new Texture2D(128, 64);
		t.name = name;
		return t;
	}

	// Every null art field (and array element) of the scripts gets a blank named after it.
	static void Placeholders()
	{
		List<GameObject> all = new List<GameObject>(Engine.Objects);
		all.AddRange(assets);
		// Only roots are walked, and each reaches its whole tree through GetComponentsInChildren,
		// so a child's scripts are not visited twice. The inner loop climbs from the script's
		// class up to MonoBehaviour, reading each level's own fields, private base fields
		// included.
		foreach (GameObject go in all)
			if (go.transform.parent == null)
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Only the fields Unity would serialize count: public ones and those
						// marked SerializeField.
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						// In an array of objects only the null elements are filled, each named
						// after the field and its index, so element 1 of step_font becomes
						// step_font[1]. A null array falls to the branch below, where Art of an
						// array type returns null, so it stays null.
						if (f.FieldType.IsArray && f.GetValue(b) is UnityEngine.Object[])
						{
							UnityEngine.Object[] items = (UnityEngine.Object[])f.GetValue(b);
							for (int i = 0; i < items.Length; i++)
								if (items[i] == null) items[i] = Art(f.FieldType.GetElementType(), f.Name + "[" + i + "]");
						}
						else if (f.GetValue(b) == null || f.GetValue(b) is UnityEngine.Object && !(UnityEngine.Object)f.GetValue(b))
						{
							// A field is filled when it is null or holds a destroyed Object. When
							// Art has nothing for the type, the value is left as it is.
							UnityEngine.Object art = Art(f.FieldType, f.Name);
							if (art != null) f.SetValue(b, art);
						}
					}
	}

	static UnityEngine.Object Art(Type type, string name)
	{
		// Any Texture subclass gets a Texture2D blank; AudioClip, Font and GUISkin must match
		// exactly; any other type gives null.
		if (typeof(Texture).IsAssignableFrom(type)) return Blank(name);
		if (type == typeof(AudioClip)) return new AudioClip(name, 1f);
		if (type == typeof(Font)) return new Font { name = name };
		if (type == typeof(GUISkin)) return new GUISkin { name = name };
		return null;
	}
}
