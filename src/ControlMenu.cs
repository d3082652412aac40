/*
 * Draws a title menu with OnGUI, scaled from a 768 by 1024 layout, and uses a full-screen
 * background fade for both the opening fade-in and the exit. A mode button records a selection
 * index, hides the menu and starts a fade-out. When alpha reaches 1, ChangeControls destroys the
 * listed objects and loads the scene named by the matching ControllerScene. The web button only
 * plays the sound and opens a page.
 */
using UnityEngine;

//-----------------
//	操作選択
//-----------------

[ExecuteInEditMode()]
public class ControlMenu : MonoBehaviour
{
	//表示テクスチャ指定用
    public Texture2D background;

    /// <summary>
    /// The menu is drawn only while this is true; it is cleared once a mode is picked.
    /// </summary>
    public bool display;	//表示管理フラグ

    public Texture2D title_title;	//タイトルテクスチャ

    public Texture2D title_waku;	//わく

    public Texture2D command_1;
    public Texture2D command_1_b;
    public Texture2D command_2;
    public Texture2D command_2_b;
    public Texture2D command_yuna;
    public Texture2D command_yuna_b;
    public Texture2D command_quu;
    public Texture2D command_quu_b;
    public Texture2D command_web;
    public Texture2D command_web_b;

    public AudioClip btn_se;    //決定SE

	public GUISkin TitleSkin;	//表示Skin

    public float fadeSpeed = 0.3f;	//フェードスピード

	//表示シーン選択用
    public ControllerScene[] controllers;
    public Transform[] destroyOnLoad;

    float alpha; //透明度

    bool fadeFlag;		//フェード管理フラグ
    /// <summary>
    /// Latch so the end-of-fade check runs only once per fade.
    /// </summary>
    bool fadeFlag2;
    bool displayBackground;
    /// <summary>
    /// Set when a mode is picked, so finishing the fade loads a scene instead of just ending the
    /// fade-in.
    /// </summary>
    bool endFlag;

    bool btnState1, btnState2, btnState3, btnState4, btnStateWeb;  //ボタン判定フラグ
    
    /// <summary>
    /// GUI.depth for the fade overlay; lower depths draw on top.
    /// </summary>
    private int drawDepth = -1000;
    private int fadeDir = 1;    //透明度を減少させるか増加させるかを決める値
    /// <summary>
    /// Index into controllers; it stays -1 until a mode button is pressed.
    /// </summary>
    private int selection = -1;


    /// <summary>
    /// 1×1 transparent image used as button content, so only the style's background textures show.
    /// </summary>
    Texture2D dummyTex = null;

    GUIStyle buttonStyle = new GUIStyle();


    void Start()
    {
        // Opening fade-in: alpha runs down from 1 to 0, uncovering the menu.
        alpha = 1;
        fadeDir = -1;
        fadeFlag = true;
        fadeFlag2 = false;

        displayBackground = false;
        endFlag = false;

        display = true;

        dummyTex = new Texture2D(1, 1);
        dummyTex.SetPixel(0, 0, Color.clear);
        dummyTex.Apply();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        { Application.Quit(); } //端末のBackボタン対策
    }

	//タイトル描画
    static float comTop = 300;    //表示位置調整用

    void OnGUI()
    {
        GUI.skin = TitleSkin;

        if (display)
        {

            //タイトル---とりあえず好きなように画像当てると楽なのでこんな風に組んでます
            float rw = Screen.width / 768.0f;
            // Scale factors against a 768 by 1024 layout; for example, a 1536 by 2048 screen gives
            // 2 for both.
            float rh = Screen.height / 1024.0f;
            float w = title_title.width * rw;
            // The title uses rw for its height too, which keeps its aspect ratio; the other images
            // scale height by rh.
            float h = title_title.height * rw;

            float x = (Screen.width - w) / 2, y = 10 * rh;

            buttonStyle.normal.background = title_title;
            buttonStyle.fixedWidth = w;
            buttonStyle.fixedHeight = h;
            GUI.Label(new Rect(x, y, w, h), dummyTex, buttonStyle);
            //わく
            w = title_waku.width * rw;
            h = title_waku.height * rh * 0.8f;

            // comTop is in layout units. The rows sit at comTop plus 70, 190, 310, 430 and 550,
            // 120 apart, all scaled by rh.
            x = (Screen.width - w) / 2; y = comTop * rh;

            buttonStyle.normal.background = title_waku;
            buttonStyle.fixedWidth = w;
            buttonStyle.fixedHeight = h;
            GUI.Label(new Rect(x, y, w, h), dummyTex, buttonStyle);

            //Start
            w = command_1.width * rw;
            h = command_1.height * rh;

            x = (Screen.width - w) / 2; y = (comTop + 70) * rh;

            buttonStyle.fixedWidth = w;
            buttonStyle.fixedHeight = h;
            buttonStyle.normal.background = command_1;
            buttonStyle.hover.background = command_1_b;
            if (GUI.Button(new Rect(x, y, w, h), dummyTex, buttonStyle))
            {
                btnState1 = true;
            }

            //Acceler
            w = command_2.width * rw;
            h = command_2.height * rh;

            x = (Screen.width - w) / 2; y = (comTop + 190) * rh;

            buttonStyle.fixedWidth = w;
            buttonStyle.fixedHeight = h;
            buttonStyle.normal.background = command_2;
            buttonStyle.hover.background = command_2_b;
            if (GUI.Button(new Rect(x, y, w, h), dummyTex, buttonStyle))
            {
                btnState2 = true;
            }

            //ゆなモード
            if (command_yuna)
            {
                // The two extra mode buttons are drawn only when their textures are assigned.
                w = command_yuna.width * rw;
                h = command_yuna.height * rh;

                x = (Screen.width - w) / 2; y = (comTop + 310) * rh;

                buttonStyle.fixedWidth = w;
                buttonStyle.fixedHeight = h;
                buttonStyle.normal.background = command_yuna;
                buttonStyle.hover.background = command_yuna_b;
                if (GUI.Button(new Rect(x, y, w, h), dummyTex, buttonStyle))
                {
                    btnState3 = true;
                }
            }

            //クゥモード
            if (command_quu)
            {
                w = command_quu.width * rw;
                h = command_quu.height * rh;

                x = (Screen.width - w) / 2; y = (comTop + 430) * rh;

                buttonStyle.fixedWidth = w;
                buttonStyle.fixedHeight = h;
                buttonStyle.normal.background = command_quu;
                buttonStyle.hover.background = command_quu_b;
                if (GUI.Button(new Rect(x, y, w, h), dummyTex, buttonStyle))
                {
                    btnState4 = true;
                }
            }

            //web Site
            w = command_web.width * rw;
            h = command_web.height * rh;

            x = (Screen.width - w) / 2; y = (comTop + 550) * rh;

            buttonStyle.fixedWidth = w;
            buttonStyle.fixedHeight = h;
            buttonStyle.normal.background = command_web;
            buttonStyle.hover.background = command_web_b;
            if (GUI.Button(new Rect(x, y, w, h), dummyTex, buttonStyle))
            {
                btnStateWeb = true;
            }


            // If several flags are set, the earliest button wins: 0 for Start, 1 for Acceler, and
            // 2 and 3 for the two extra modes.
            if (btnState1 || btnState2 || btnState3 || btnState4)
            {

                if (btnState1)
                {
                    selection = 0;
                }
                else if (btnState2)
                {
                    selection = 1;
                }
                else if (btnState3)
                {
                    selection = 2;
                }
                else if (btnState4)
                {
                    selection = 3;
                }
                PlayAudioClip(btn_se, transform.position, 1.0F);	//決定SE
                display = false;
                
                //フェード
                this.alpha = 0;

                // Reverses the fade so it runs from 0 up to 1, covering the screen, and re-arms
                // the end check.
                this.fadeDir = 1;

                endFlag = true;

                this.fadeFlag = true;

                this.fadeFlag2 = false;

                btnState1 = btnState2 = btnState3 = btnState4 = false;
            }

            if (btnStateWeb)
            {
                btnStateWeb = false;
                PlayAudioClip(btn_se, transform.position, 1.0F);	//決定SE
                Application.OpenURL("http://www.studio.example/");
            }
        }

        if (displayBackground)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill, false);
        }

        if (fadeFlag)
        {
            //フェードインアウト処理
            if (Event.current.type == EventType.Repaint) this.alpha += fadeDir * fadeSpeed * Time.deltaTime;

            // alpha advances only on Repaint, because OnGUI also runs for layout and input events
            // each frame. At fadeSpeed 0.3 a full fade takes about 3.3 s.
            this.alpha = Mathf.Clamp01(this.alpha);

            Color col = GUI.color;

            col.a = this.alpha;

            GUI.color = col;

            GUI.depth = drawDepth;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

            if (!fadeFlag2)
            {
                // At startup the fade-in ends at 0 with endFlag false, so it just stops; fadeFlag
                // stays true and the clear overlay keeps being drawn.
                if (this.alpha >= 1 || this.alpha <= 0)
                {
                    fadeFlag2 = true;
                    displayBackground = false;

                    if (endFlag)
                    {
                        this.ChangeControls();
                    }
                }
            }
        }
    }

	//選択画面の遷移
    void ChangeControls()
    {
        // Every entry in destroyOnLoad is destroyed before the new level is loaded.
        foreach (Transform t in destroyOnLoad)
        {
            Object.Destroy(t.gameObject);
        }

        displayBackground = true;	//背景部分表示

        fadeFlag = false;
        alpha = 1 - alpha;
        this.fadeDir *= -1;

        // selection must be a valid index into controllers, so the array needs an entry for each
        // mode button that can be pressed.
        Application.LoadLevel(controllers[selection].controlScene);

        // This object is removed one second later.
        Object.Destroy(gameObject, 1f);
    }

    /// <summary>
    /// Plays a clip once on a temporary GameObject at the given position and destroys that object
    /// after clip.length seconds, when playback ends.
    /// </summary>
    AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject go = new GameObject("One shot audio");

        go.transform.position = position;

        AudioSource source = go.AddComponent<AudioSource>();

        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.clip = clip;
        source.volume = volume;

        source.Play();

        Object.Destroy(go, clip.length);

        return source;
    }
}

//シーン管理用クラス
[System.Serializable]
public class ControllerScene
{
    /// <summary>
    /// label is not read in this class; controlScene is the level name passed to
    /// Application.LoadLevel.
    /// </summary>
    public string label;
    public string controlScene;
}
