using UnityEngine;

public class FadeScene : MonoBehaviour
{
	public Texture2D background = null;
	
	private float alpha = 0f;
	private bool fadeFlag = false;
	private bool fadeFlag2 = false;
	private bool displayBackground = false;
	public float fadeSpeed = 0.3f;
	public int drawDepth = -1000;
	private int fadeDir = 1;
	public static bool display = false;
	public static bool btnState0 = false;
	public static bool btnState1 = false;
	public static bool btnState2 = false;
	public AudioClip btn_se;
	public static bool endFlag = false;
	
	public static string loadLevelString = string.Empty;
	
	void Awake()
    {
    }
	
	/// <summary>
	/// Every load starts fully opaque and fades out (fadeDir -1), which reveals the scene.
	/// </summary>
	void Start()
	{
        //Initialize values
		//This forces a fade in on Load.
		alpha = 1.0f;
		fadeDir = -1;
		
		fadeFlag = true;
		fadeFlag2 = false;
		displayBackground = false;
		endFlag = false;
		display = false;
		btnState0 = false;
		btnState1 = false;
		btnState2 = false;
	}
	
	void Update()
	{
		if(display){
			// A press restarts the fade towards opaque with endFlag set, so reaching alpha 1 loads
			// the next scene.
			if(btnState0){
				display = false;
				
				fadeFlag = true;
				fadeFlag2 = false;
				alpha = 0.0f;
				fadeDir = 1;
				endFlag = true;
				
				btnState0 = false;
			}
			if(btnState1){
				btnState1 = false;
			}
			if(btnState2){
				display = false;
			}
		}
	}
	
	void OnGUI()
	{
		if(displayBackground){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill, false );
		}
		
		if(fadeFlag){
			//Make sure the alpha is clamped.
			if(Event.current.type == EventType.Repaint) alpha += fadeDir * fadeSpeed * Time.deltaTime;
			// fadeSpeed is a fraction per second. At 0.3 a full fade takes about 3.3 s.
			alpha = Mathf.Clamp01(alpha);
			//Set the GUI color alpha.
			Color newColor = GUI.color;
			newColor.a = alpha;
			GUI.color = newColor;
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background );
			
			//Checking again, to see if the screen is faded to black
			//The second the screen is faded have it load the next level
			//This makes sure that the new screen is faded in
			if(!fadeFlag2){
				// fadeFlag2 latches so this fires once per fade. After the first fade-in it sets
				// display, and only then does Update act on btnState0.
				if(alpha >=1.0f || alpha <=0.0f){
					fadeFlag2 = true;
					displayBackground = false;
					if(endFlag){
						ChangeControls();
					}else{
						display = true;
					}
				}
			}
		}
	}
	
	void ChangeControls(){
		displayBackground = true;
		
		fadeFlag = false;
		//Swap the direction of the fade
		//You don't want it to fade out the same way it faded in
		alpha = 1f - alpha;
		fadeDir *= -1;
		
		// An empty name falls back to a default scene. The name is cleared after loading so a
		// later fade does not reuse it.
		if(loadLevelString == string.Empty)
			loadLevelString = "EmeraciteMine";
		Application.LoadLevel(loadLevelString);
		loadLevelString = string.Empty;
		
		Destroy(gameObject, 1f );
	}

}
