/*
 * Draws two icon buttons in the top corners of the screen and turns clicks and Android back-key
 * presses into static flags that other classes read. The left button sets FadeScene.btnState0
 * unless FadeScene.endFlag is set. The right button sets the camera reset flag chosen by
 * cameraType and enables HeadLookController. One GUIStyle is shared by both buttons, and each
 * click plays its sound on a temporary object.
 */
using UnityEngine;


[ExecuteInEditMode]
public class DeviceMenu : MonoBehaviour {
	public Font font;
	public Texture2D return_icon;
	public Texture2D return_icon_b;
	public Texture2D cam_reset_icon;
	public Texture2D cam_reset_icon_b;
	public int cameraType;
	private int ssFlag;
	public AudioClip btn_se;
	public AudioClip btn_se_cancel;
	public AudioClip btn_hover_se;

	private GUIStyle buttonStyle = new GUIStyle();
	Texture2D dummyTex;
	public static bool iconHover;
	public static bool iconHover2;

	
	public DeviceMenu() {
	}

	public void OnPause() {
	}

	public void OnDestroy() {
	}

	// Use this for initialization
	public void Start () {
		ssFlag = 0;
		iconHover = false;
		iconHover2 = false;
		// A clear 1x1 texture is used as the button content, so only the style's background icon
		// shows.
		dummyTex = new Texture2D(1, 1);
		dummyTex.SetPixel (0, 0, Color.clear);
		dummyTex.Apply ();
	}
	
	// Update is called once per frame
	public void Update () {
		switch (mMenuToShow) {
		case MenuMode.MENU_POSE_LIST:
			// On Android, Escape closes the pose list; in any other mode it sets the same flag as
			// the left button, without its endFlag check or sound.
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
				mMenuToShow = MenuMode.MENU_OFF;
			}
			break;
		default:
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
				FadeScene.btnState0 = true;
			}
			break;
		}
	}

	public void OnGUI() {
		switch (mMenuToShow) {
		default:
			DrawMenu();
			break;
		}
	}

	private void DrawMenu() {
		// A nonzero ssFlag skips drawing for one OnGUI call and then resets to 0.
		if (ssFlag == 0) {
			// Scales from a 768x1024 layout: on a 1536-wide screen sx is 2, so a 64-pixel icon
			// draws 128 wide and 128 high, because height also uses sx to keep the aspect ratio.
			float sx = (float)Screen.width / 768;
			float sy = (float)Screen.height / 1024;
			float bw = 0;
			float bh = 0;
			float xx = 0;
			float yy = 0;

			if(return_icon){
				bw = return_icon.width * sx;
				bh = return_icon.height * sx;
				xx = 6 * sx;
				yy = 3 * sy;
				// The style is shared, so its size and backgrounds must be reset before each
				// button.
				buttonStyle.fixedWidth = bw;
				buttonStyle.fixedHeight = bh;
				buttonStyle.normal.background = return_icon;
				buttonStyle.hover.background = return_icon_b;
				if (GUI.Button (new Rect (xx, yy, bw, bh), dummyTex, buttonStyle) && FadeScene.endFlag == false) {
					FadeScene.btnState0 = true;
					PlayAudioClip(btn_se, transform.position, 1f);
				}
			}
			if(cam_reset_icon){
				bw = cam_reset_icon.width * sx;
				bh = cam_reset_icon.height * sx;
				// The right edge inset is a fixed 3 pixels and is not scaled.
				xx = Screen.width - bw - 3;
				yy = 3 * sy;
				buttonStyle.fixedWidth = bw;
				buttonStyle.fixedHeight = bh;
				buttonStyle.normal.background = cam_reset_icon;
				buttonStyle.hover.background = cam_reset_icon_b;
				if (GUI.Button (new Rect (xx, yy, bw, bh), dummyTex, buttonStyle)) {
					// For cameraType 0 or an unknown value, no camera is reset, but head look is
					// still enabled and the sound still plays.
					switch(cameraType){
					case 0:
						break;
					case 1:
						ChikuwaCamera.cameraResetFlag = true;
						break;
					case 2:
						ZoomPan.cameraResetFlag = true;
						break;
					default:
						break;
					}
					HeadLookController.IsEnabled = true;
					PlayAudioClip(btn_se_cancel, transform.position, 1f);
				}
			}
		}else{
			ssFlag = 0;
		}
	}

	private AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume) {
		GameObject gameObject = new GameObject("One shot audio");
		gameObject.transform.position = position;
		
		var audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
		
		// The object is destroyed after clip.length seconds, once the sound has finished.
		Destroy(gameObject, clip.length);
		
		return audioSource;
	}

	private MenuMode mMenuToShow = MenuMode.MENU_OFF;
	private enum MenuMode {
		MENU_OFF,
		MENU_POSE_LIST,
		MENU_FACE_LIST,
		MENU_FOCUS_MODES
	}

}
