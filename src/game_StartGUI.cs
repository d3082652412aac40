using UnityEngine;

/// <summary>
/// Start and retry buttons of the catch game. game_MeshMorpher.gamePlayMode 1 plays the round, and
/// 3 asks it to restart.
/// </summary>
public class game_StartGUI : MonoBehaviour
{
	public Texture2D start;
	public Texture2D start_b;
	public Texture2D retry;
	public Texture2D retry_b;
	public AudioClip btn_se;
	private GUIStyle buttonStyle = new GUIStyle();
	private Texture2D dummyTex;

	void Start()
	{
		// A clear 1×1 texture is passed as content so only the style background image is visible.
		dummyTex = new Texture2D(1, 1);
		dummyTex.SetPixel(0, 0, Color.clear);
		dummyTex.Apply();
	}

	void OnGUI()
	{
		// The start button shows while the game waits (0), the retry button after a game over (2).
		if (game_MeshMorpher.gamePlayMode != 0 && game_MeshMorpher.gamePlayMode != 2)
		{
			return;
		}
		bool retryFlag = game_MeshMorpher.gamePlayMode == 2;

		// Layout is written for a 768×1024 reference screen.
		float asp = Screen.width / 768f;
		float asph = Screen.height / 1024f;
		Texture2D tex = retryFlag ? retry : start;
		float img_w = tex.width * asp;
		float img_h = tex.height * asph;
		float img_x = (Screen.width - img_w) / 2;
		float img_y = (Screen.height - img_h) / 2 + 160 * asph;
		buttonStyle.fixedWidth = img_w;
		buttonStyle.fixedHeight = img_h;
		buttonStyle.normal.background = tex;
		buttonStyle.hover.background = retryFlag ? retry_b : start_b;
		if (GUI.Button(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle))
		{
			PlayAudioClip(btn_se, transform.position, 1.0f);
			game_MeshMorpher.gamePlayMode = retryFlag ? 3 : 1;
		}
	}

	private AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Logarithmic;
		source.clip = clip;
		source.volume = volume;
		source.Play();
		// The temporary object lives as long as the clip, so clip must not be null.
		Destroy(go, clip.length);
		return source;
	}
}
