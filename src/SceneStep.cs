/*
 * Turns a touch into a scene-change request: it sets FadeScene's static button flag and target
 * scene, then plays a one-shot button sound. On Android, Escape closes the pose list or, in any
 * other menu state, raises the same flag without naming a scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneStep : MonoBehaviour 
{
	
	public string nextSceneString = string.Empty;
	private int ssFlag = 0;
	public AudioClip btn_se;

	//=================================================
	enum MenuMode
	{
		MENU_OFF = 0,
		MENU_POSE_LIST = 1,
		MENU_FACE_LIST = 2,
		MENU_FOCUS_MODES = 3
	};
	
	private MenuMode mMenuToShow = MenuMode.MENU_OFF;
	//=================================================
	
	public void OnPause()
	{

	}
	
	public void OnDestroy()
	{

	}
	
	public void Start()
	{
		ssFlag = 0;
	}
	
	public void Update()
	{
		switch(mMenuToShow)
		{
			case MenuMode.MENU_POSE_LIST:
				if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp(KeyCode.Escape))
				{
					mMenuToShow = MenuMode.MENU_OFF;
				}
				break;
			default:
				if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp(KeyCode.Escape))
				{
				   	FadeScene.btnState0=true;
					
				}
				break;
		}

	}
	

	public void OnGUI()
	{
		switch(mMenuToShow)
		{
			case MenuMode.MENU_POSE_LIST:
				DrawMenu();
				break;
			default:
				DrawMenu();
				break;
		}
	}
	
	void DrawMenu()
	{
		// ssFlag becomes 1 after the first touch began and only Start resets it, so later touches
		// send no further request.
		if((ssFlag==0)&&(Input.touchCount > 0)){
			if (Input.GetTouch(0).phase == TouchPhase.Began){
				FadeScene.btnState0 = true;
				FadeScene.loadLevelString = nextSceneString;
				PlayAudioClip(btn_se, transform.position, 1f);
				ssFlag = 1;
			}
		}
	}

    AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
		GameObject clipGameObject = new GameObject("One shot audio"); 
        clipGameObject.transform.position = position; 

        AudioSource source = clipGameObject.AddComponent<AudioSource>(); 
        source.rolloffMode = AudioRolloffMode.Logarithmic; 
        source.clip = clip; 
        source.volume = volume; 
        source.Play(); 
  
        // The temporary sound object lives exactly as long as the clip, so clip must not be null.
        UnityEngine.Object.Destroy(clipGameObject, clip.length); 

        return source; 
    }

}
