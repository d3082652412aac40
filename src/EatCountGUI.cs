/*
 * Draws the game's whole on-screen interface with immediate-mode GUI and runs its play-state
 * machine from OnGUI. The static playMode steps from 0 (start button) to 10 (three-beat
 * countdown), 1 (timed play), 2 (time up and score tally) and 3 (reset for the next stage), then
 * back to 0. During play it picks random stroke commands and raises sp_flag while the matching
 * stroke, read from static fields that other components write, is active. At time up it moves
 * ChikuwaEatCount into ChikuwaEatCount_total and stores a high score in PlayerPrefs. Start must
 * run first to set the scale factors, the blank texture and the shared statics.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EatCountGUI : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of each frame-rate sampling window used by Update.
	/// </summary>
	const float INTERVAL = 0.5f; // 測定間隔

	public Texture2D b_ten;
	public Texture2D tbase;
	public Texture2D tbase2;
	public Texture2D start;
	public Texture2D start_b;
	public Texture2D start2;
	public Texture2D start2_b;
	public Texture2D time_up;
	public Texture2D time_up_b;
	public Texture2D back_title;
	public Texture2D back_title_b;
	public Texture2D ya_up;
	public Texture2D ya_down;
	public Texture2D ya_left;
	public Texture2D ya_right;
	public Texture2D ya_upleft;
	public Texture2D ya_upright;
	public Texture2D ya_downleft;
	public Texture2D ya_downright;
	public Texture2D ya_roop_right;
	public Texture2D ya_roop_left;
	public Texture2D pl_updown;
	public Texture2D pl_rightleft;
	public Texture2D pl_roop_right;
	public Texture2D pl_roop_left;
	public Texture2D pl_updown2;
	public Texture2D pl_renzoku;
	public Texture2D pl_score;
	public Texture2D pl_score_bg;
	public Texture2D pl_time_up;
	public Texture2D hi_socre;
	public AudioClip btn_se;
	/// <summary>
	/// Play length in hundredths of a second, because OnGUI multiplies elapsed seconds by 100: 3000
	/// is 30 seconds for stage 0 and 4500 is 45 seconds for later stages.
	/// </summary>
	static float game_count_time = 3000f;
	static float game_count_time_2 = 4500f;
	/// <summary>
	/// Digit images indexed by value 0 to 9; each number drawn here is split into digits that index
	/// this array.
	/// </summary>
	public Texture2D[] t0 = new Texture2D[10];
	/// <summary>
	/// Countdown images for the start beats; OnGUI reads index 3 - countDownInt, so beats 1, 2 and
	/// 3 show entries 2, 1 and 0.
	/// </summary>
	public Texture2D[] bt0 = new Texture2D[3];
	public Texture2D[] step_font = new Texture2D[4];
	private int countDownInt;
	private int before_countDownInt;
	/// <summary>
	/// One style object reused for every label and button; each draw sets its size and background
	/// just before the call, so the order of those assignments matters.
	/// </summary>
	private GUIStyle buttonStyle = new GUIStyle();
	private float time_scale = 0f;
	private float frame_time = 0f;
	private float oldTime = 0;
	private int frame = 0;
	private float frameRate = 0;
	/// <summary>
	/// Time.time at the start press, then reset to Time.time when timed play begins; both the
	/// countdown and the game timer measure from it.
	/// </summary>
	private float start_time;
	/// <summary>
	/// Stroke name compared against fixed strings such as "up" or "renzoku" in the command cases of
	/// OnGUI.
	/// </summary>
	public static string stroke_dir = "";
	public static string stroke_dir_before = "";
	public static string roop_stroke_dir = "";
	/// <summary>
	/// State of the screen flow: 0 title, 10 countdown, 1 playing, 2 time up, 3 reset; any other
	/// value is handled like 1.
	/// </summary>
	public static int playMode = 0;
	private Texture2D dummyTex;
	public static bool gameStartFlag = false;
	public static bool spGameModeFlag = false;
	public static int spGameModeNo = 0;
	/// <summary>
	/// Time.time stamp reused as a timer start: set when play ends, to time the result screen's 2
	/// and 3 second steps, and when a new command is chosen.
	/// </summary>
	private float tenmetsuCount = 0;
	public static bool sp_flag = false;
	/// <summary>
	/// Seconds the current command's stroke has been held, summed once per rendered frame.
	/// </summary>
	public static float sp_kosu_count = 0;
	public static int roop_right_or_left = 0;
	public static bool roop_right_flag = false;
	public static bool roop_left_flag = false;
	public static int en_total_count = 0;
	public static int move_rightleft_updown = 0;
	public static int step_clear_count = 0;
	public static int step_font_no = 0;
	public static bool step_font_flag = false;
	public static float step_font_time = 0;
	public static float step_font_time2 = 0;
	public static bool step_ok_flag = false;
	private float timeup_score_effect = 0;
	public static float step_stroke = 0;
	/// <summary>
	/// Horizontal and vertical scale from a 768 by 1024 layout to the real screen, set in Start.
	/// </summary>
	private float asp = 0;
	private float asph = 0;
	public GameObject main_bgm;
	public GameObject game_bgm;
	public AudioClip game_start;
	public AudioClip game_end;
	public AudioClip se_00;
	private float se_00_count = 0;
	private bool showNextButton = false;
	/// <summary>
	/// Seconds gathered toward the next 0.1 second tally step on the result screen.
	/// </summary>
	private float scoreCountTime = 0;
	private int hiscore = 0;

	void Awake()
	{
		
	}

	//--------------------------------------------
	//--------------------------------------------
	void Start()
	{
		// Reads the stored high score under this key; it is 0 when nothing has been saved yet,
		// which hides the high-score panel.
		hiscore = PlayerPrefs.GetInt("hisocre");
		// Layout coordinates are written for 768 by 1024; on a 1536 by 2048 screen both factors
		// are 2 and every size and offset doubles.
		asp = Screen.width / 768f;
		asph = Screen.height / 1024f;

		Application.targetFrameRate = 60;

		Time.timeScale = 1.0f;

		// A 1 by 1 clear texture passed as GUI content so that only the style's background image
		// shows for each label and button.
		dummyTex = new Texture2D(1, 1);
		dummyTex.SetPixel(0, 0, Color.clear);
		dummyTex.Apply();
		time_scale = 0;

		// Static fields survive scene reloads, so every shared flag is reset here before the title
		// screen shows.
		playMode = 0;
		gameStartFlag = false;
		spGameModeFlag = false;
		tenmetsuCount = 0;
		sp_flag = false;
		sp_kosu_count = 0;
		roop_right_or_left = 0;
		roop_right_flag = false;
		roop_left_flag = false;
		en_total_count = 0;
		move_rightleft_updown = 0;

		timeup_score_effect = 0;


		step_clear_count = 0;
		step_font_flag = false;
		step_ok_flag = false;
		step_stroke = 0;

		// Both music sources loop; the title music starts now, and the game music starts only when
		// timed play begins.
		main_bgm.audio.loop = true;
		game_bgm.audio.loop = true;

		main_bgm.audio.Play();

		se_00_count = 0;

		showNextButton = false;
		spGameModeNo = 0;
	}




	//--------------------------------------------
	// 測定用
	//--------------------------------------------
	void Update()
	{
		// Counts frames and, once at least INTERVAL seconds have passed, divides by the real
		// elapsed time: 30 frames in 0.5 s gives 60.
		frame++;

		// 前回からの差分
		frame_time = Time.realtimeSinceStartup - oldTime;

		// フレームレート算出
		if (frame_time >= INTERVAL)
		{
			frameRate = frame / frame_time;
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}

	}

	//--------------------------------------------
	//--------------------------------------------
	void OnGUI()
	{
		float img_w = 0;
		float img_h = 0;
		float img_x = 0;
		float img_y = 0;
		// The score backdrop is drawn first so that the digits drawn later in this call sit on top
		// of it; it appears 2 seconds after time up.
		if (playMode == 2)
		{
			if (Time.time - tenmetsuCount >= 2f)
			{
				img_w = pl_score_bg.width * asp;
				img_h = pl_score_bg.height * asph;
				img_x = (Screen.width - img_w) / 2;
				img_y = 200 * asph;
				buttonStyle.fixedWidth = img_w;
				buttonStyle.fixedHeight = img_h;
				buttonStyle.normal.background = pl_score_bg;
				GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
			}
		}
		int countDown;
		if (game_ChikuwaCamera_part1.stageMainNo == 0)
		{
			if (playMode == 1)
			{
				// Elapsed play time in hundredths: 12.34 s gives 1234, so stage 0 shows 3000 -
				// 1234 = 1766 remaining.
				time_scale = (Time.time - start_time) * 100;

				// Four fingers on the screen jump the timer to its end, ending the stage on this
				// call.
				if (Input.touchCount == 4)
				{
					time_scale = game_count_time;
				}
			}

			countDown = (int)(game_count_time - time_scale);
		}
		else
		{
			if (playMode == 1)
			{
				time_scale = (Time.time - start_time) * 100;

				if (Input.touchCount == 4)
				{
					time_scale = game_count_time_2;
				}
			}

			countDown = (int)(game_count_time_2 - time_scale);
		}

		// The timer stops at zero, and the move to the time-up state happens once, since modes 2
		// and 3 are skipped; it stops the game music, plays the end sound and stamps
		// tenmetsuCount.
		if (countDown <= 0)
		{
			countDown = 0;
			if ((playMode != 3) && (playMode != 2))
			{
				playMode = 2;
				tenmetsuCount = Time.time;
				game_bgm.audio.Stop();
				PlayAudioClip(game_end, transform.position, 1.0f);
			}
		}

		// Splits the remaining hundredths into four digits: 1766 gives 1, 7, 6 and 6, so the first
		// two are whole seconds and the last two are fractions.
		int cd0 = countDown / 1000;
		int cd1 = (countDown - cd0 * 1000) / 100;
		int cd2 = (countDown - cd0 * 1000 - cd1 * 100) / 10;
		int cd3 = countDown - cd0 * 1000 - cd1 * 100 - cd2 * 10;

		img_w = t0[0].width * asp;
		img_h = t0[0].height * asph;
		img_x = 240 * asp;
		img_y = 3 * asph;
		float sw = img_w * 0.8f;
		// The timer stays visible during play and for 3 seconds after time up.
		if ((playMode != 2) || (Time.time - tenmetsuCount < 3f))
		{ 
			// Whole-second digits are drawn at full size; the b_ten image sits after them, then
			// the first fraction digit at 0.8 scale and the second at 0.6, each lowered to share a
			// baseline.
			buttonStyle.fixedWidth = img_w;
			buttonStyle.fixedHeight = img_h;
			buttonStyle.normal.background = b_ten;
			GUI.Label(new Rect(img_x + img_w + sw + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
			buttonStyle.normal.background = t0[cd0];
			GUI.Label(new Rect(img_x + img_w, img_y, img_w, img_h), dummyTex, buttonStyle);
			buttonStyle.normal.background = t0[cd1];
			GUI.Label(new Rect(img_x + img_w + sw, img_y, img_w + img_w, img_h), dummyTex, buttonStyle);

			buttonStyle.fixedWidth = img_w * 0.8f;
			buttonStyle.fixedHeight = img_h * 0.8f;
			buttonStyle.normal.background = t0[cd2];
			GUI.Label(new Rect(img_x + img_w + sw + sw * 1.2f, img_y + img_h * 0.2f, img_w, img_h), dummyTex, buttonStyle);

			buttonStyle.fixedWidth = img_w * 0.6f;
			buttonStyle.fixedHeight = img_h * 0.6f;
			buttonStyle.normal.background = t0[cd3];
			GUI.Label(new Rect(img_x + img_w + sw + sw + sw, img_y + img_h * 0.4f, img_w, img_h), dummyTex, buttonStyle);
		}
		// Tally step on the result screen: every 0.1 s one unit moves from ChikuwaEatCount to
		// ChikuwaEatCount_total, so a count of 5 drains in about half a second.
		if ((playMode == 2) && (Time.time - tenmetsuCount >= 2f) && (!showNextButton))
		{
			// OnGUI runs several times per frame for layout, input and repaint events, so time is
			// added only on Repaint to count each frame once.
			if (Event.current.type == EventType.Repaint) scoreCountTime += Time.deltaTime;
			if (scoreCountTime >= 0.1f)
			{
				scoreCountTime = 0;
				if (game_EndChikuwa_part1.ChikuwaEatCount > 0)
				{
					game_EndChikuwa_part1.ChikuwaEatCount_total++;
					// The high score is raised and saved only on stages after the first, and only
					// while the total passes the stored value.
					if ((game_ChikuwaCamera_part1.stageMainNo > 0) && (hiscore < game_EndChikuwa_part1.ChikuwaEatCount_total))
					{
						hiscore = game_EndChikuwa_part1.ChikuwaEatCount_total;

						PlayerPrefs.SetInt("hisocre", hiscore);
					}
				}
				// The count drops even when it is already 0; it is then clamped back to 0 and the
				// next button is shown, which stops further tally steps.
				game_EndChikuwa_part1.ChikuwaEatCount--;

				if (game_EndChikuwa_part1.ChikuwaEatCount <= 0)
				{
					game_EndChikuwa_part1.ChikuwaEatCount = 0;

					showNextButton = true;
				}
			}
		}
		int scoreCount = game_EndChikuwa_part1.ChikuwaEatCount;

		// Counts are clamped to 999, so the thousands digit is always 0 and only the hundreds,
		// tens and ones are drawn.
		if (scoreCount > 999)
		{
			scoreCount = 999;
		}

		cd0 = scoreCount / 1000;
		cd1 = (scoreCount - cd0 * 1000) / 100;
		cd2 = (scoreCount - cd0 * 1000 - cd1 * 100) / 10;
		cd3 = scoreCount - cd0 * 1000 - cd1 * 100 - cd2 * 10;

		img_w = tbase.width * asp;
		img_h = tbase.height * asph;
		img_x = 3 * asp;
		img_y = Screen.height - img_h - 120 * asph;

		// Stage 0 and later stages use different backdrops behind the live count.
		if (game_ChikuwaCamera_part1.stageMainNo == 0)
		{
			buttonStyle.normal.background = tbase;
		}
		else
		{
			buttonStyle.normal.background = tbase2;
		}

		buttonStyle.fixedWidth = img_w;
		buttonStyle.fixedHeight = img_h;

		GUI.Label(new Rect(img_x, img_y, img_w, img_h + 2),dummyTex, buttonStyle);

		// Reset on every call before the result block below adds to it.
		timeup_score_effect = 0;
		img_w = t0[0].width * asp;
		img_h = t0[0].height * asph;
		img_x = 128 * asp;
		img_y = Screen.height - 260 * asph;
		buttonStyle.fixedWidth = img_w;
		buttonStyle.fixedHeight = img_h;
		//100の位
		buttonStyle.normal.background = t0[cd1];
		GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
		//10の位
		sw = img_w * 0.8f;
		buttonStyle.normal.background = t0[cd2];
		GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
		//1の位
		sw += img_w * 0.8f;
		buttonStyle.normal.background = t0[cd3];
		GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);

		// After 2 seconds of the result screen, the running total is shown at double digit size,
		// shifted left and up from the live count.
		if ((playMode == 2) && (Time.time - tenmetsuCount >= 2f))
		{
			scoreCount = game_EndChikuwa_part1.ChikuwaEatCount_total;
			if (scoreCount > 999)
			{
				scoreCount = 999;
			}

			cd0 = scoreCount / 1000;
			cd1 = (scoreCount - cd0 * 1000) / 100;
			cd2 = (scoreCount - cd0 * 1000 - cd1 * 100) / 10;
			cd3 = scoreCount - cd0 * 1000 - cd1 * 100 - cd2 * 10;

			if (Event.current.type == EventType.Repaint) timeup_score_effect+=Time.deltaTime;
			if (timeup_score_effect >= 1.0f)
			{
				timeup_score_effect = 1.0f;
			}
			
			img_w = t0[0].width * asp ;
			img_h = t0[0].height * asph ;
			img_w += img_w;
			img_h += img_h;

			img_x = 128 * asp - 75 * asp;
			img_y = Screen.height - 260 * asph - Screen.height * 0.5f + 50 * asph;

			//100の位
			buttonStyle.fixedWidth = img_w;
			buttonStyle.fixedHeight = img_h;
			buttonStyle.normal.background = t0[cd1];
			GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
			//10の位
			sw = img_w * 0.8f;
			buttonStyle.normal.background = t0[cd2];
			GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
			//１の位
			sw += img_w * 0.8f;
			buttonStyle.normal.background = t0[cd3];
			GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
		}



		// The high-score panel appears once a saved score above 0 exists, with digits at 0.4
		// scale.
		if (hiscore > 0)
		{
			//ハイスコア
			img_w = hi_socre.width * asp;
			img_h = hi_socre.height * asph;
			img_x = Screen.width * 0.5f + 130 * asp;
			img_y = Screen.height - 250 * asph;
			buttonStyle.fixedWidth = img_w;
			buttonStyle.fixedHeight = img_h;
			buttonStyle.normal.background = hi_socre;
			GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

			scoreCount = hiscore;
			if (scoreCount > 999)
			{
				scoreCount = 999;
			}
			
			cd0 = scoreCount / 1000;
			cd1 = (scoreCount - cd0 * 1000) / 100;
			cd2 = (scoreCount - cd0 * 1000 - cd1 * 100) / 10;
			cd3 = scoreCount - cd0 * 1000 - cd1 * 100 - cd2 * 10;

			//小さい画像を使う
			img_w = t0[0].width * asp *0.4f;
			img_h = t0[0].height * asph *0.4f;

			img_x = Screen.width * 0.5f + 180 * asp;
			img_y = Screen.height - 200 * asph;

			sw = img_w;

			//100の位
			buttonStyle.fixedWidth = img_w;
			buttonStyle.fixedHeight = img_h;
			buttonStyle.normal.background = t0[cd1];
			GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
			//10の位
			sw = img_w * 0.8f;
			buttonStyle.normal.background = t0[cd2];
			GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
			//1の位
			sw += img_w * 0.8f;
			buttonStyle.normal.background = t0[cd3];
			GUI.Label(new Rect(img_x + sw, img_y, img_w, img_h), dummyTex, buttonStyle);
		}
		// Title state: the start button changes with the stage, and pressing it records the start
		// time, stops the title music and enters the countdown.
		if (playMode == 0)
		{
			img_w = start.width * asp;
			img_h = start.height * asph;
			img_x = (Screen.width - img_w) / 2;
			img_y = (Screen.height - img_h) / 2 + 160 * asph;
			buttonStyle.fixedWidth = img_w;
			buttonStyle.fixedHeight = img_h;
			if (game_ChikuwaCamera_part1.stageMainNo == 0)
			{
				buttonStyle.normal.background = start;
				buttonStyle.hover.background = start_b;
			}
			else
			{
				buttonStyle.normal.background = start2;
				buttonStyle.hover.background = start2_b;
			}
			if (GUI.Button(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle))
			{
				start_time = Time.time;
				playMode = 10;
				main_bgm.audio.Stop();
				PlayAudioClip(game_start, transform.position, 1.0f);
				// Clearing both beat counters lets the first beat at 1 count as a change and play
				// its tick.
				before_countDownInt = countDownInt = 0;
			}
		}
		else if (playMode == 10)//スタート押したら3秒くらいのカウントだウン
		{
			// Adding 0.4 makes beats fall at 0.6, 1.6 and 2.6 seconds after the press; at 3.6 s
			// the value reaches 4 and timed play starts.
			countDownInt = (int)((Time.time - start_time) + 0.4f);
			if (countDownInt > 3)
			{
				countDownInt = 0;
				playMode = 1;
				start_time = Time.time;
				// Tells the camera component that play has begun, using a case number that
				// component reads.
				game_ChikuwaCamera_part1.mainCase = 1;

				game_bgm.audio.Play();
			}
			else
			{
				// A tick sound plays once on each new beat, and its time is kept so the beat image
				// appears 0.25 s after the sound.
				if (before_countDownInt != countDownInt)
				{
					before_countDownInt = countDownInt;
					PlayAudioClip(se_00, transform.position, 0.2f);
					se_00_count = Time.time;
				}

				if ((countDownInt > 0) && (Time.time - se_00_count >= 0.25f))
				{
					// Zeroing the stamp keeps the condition above true, so the beat image stays
					// until the next beat plays a new tick and stamps it again.
					se_00_count = 0;
					img_w = bt0[0].width * 2 * asp;
					img_h = bt0[0].height * 2 * asph;
					img_x = (Screen.width - img_w) / 2;
					img_y = (Screen.height - img_h) / 2;
					buttonStyle.fixedWidth = img_w;
					buttonStyle.fixedHeight = img_h;
					buttonStyle.normal.background = bt0[3 - countDownInt];
					GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
				}
			}
		}
		else if (playMode == 2)
		{
			// No stroke command is active on the result screen.
			sp_flag = false;

			// For the first 2 seconds the time-up banner shows; after that the title music resumes
			// and the score banner replaces the banner.
			if (Time.time - tenmetsuCount < 2f)
			{
				img_w = pl_time_up.width * asp;
				img_h = pl_time_up.height * asph;
				img_x = (Screen.width - img_w) / 2;
				img_y = 240 * asph;
				buttonStyle.fixedWidth = img_w;
				buttonStyle.fixedHeight = img_h;
				buttonStyle.normal.background = pl_time_up;
				GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
			}
			else
			{
				if (!main_bgm.audio.isPlaying)
				{
					main_bgm.audio.Play();
				}

				img_w = pl_score.width * asp;
				img_h = pl_score.height * asph;
				img_x = (Screen.width - img_w) / 2;
				img_y = 200 * asph;
				buttonStyle.fixedWidth = img_w;
				buttonStyle.fixedHeight = img_h;
				buttonStyle.normal.background = pl_score;
				GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
			}

			// The next button appears only after the tally has drained; on stage 0 it raises the
			// stage number and moves to the reset state, and on later stages it sets
			// FadeScene.btnState0.
			if (showNextButton)
			{
				img_w = time_up.width * asp;
				img_h = time_up.height * asph;
				img_x = (Screen.width - img_w) / 2;
				img_y = (Screen.height - img_h) / 2 + 160 * asph;
				buttonStyle.fixedWidth = img_w;
				buttonStyle.fixedHeight = img_h;
				if (game_ChikuwaCamera_part1.stageMainNo == 0)
				{
					buttonStyle.normal.background = time_up;
					buttonStyle.hover.background = time_up_b;
					if (GUI.Button(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle))
					{
						playMode = 3;
						PlayAudioClip(btn_se, transform.position, 1.0f);
						game_ChikuwaCamera_part1.stageMainNo++;
						showNextButton = false;
					}
				}
				else
				{
					buttonStyle.normal.background = back_title;
					buttonStyle.hover.background = back_title_b;
					if (GUI.Button(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle))
					{
						FadeScene.btnState0 = true;

						PlayAudioClip(btn_se, transform.position, 1.0f);
					}
				}
			}



		}
		else if (playMode == 3)
		{
			// Reset runs for one OnGUI call: the timer is zeroed so the title shows the full time
			// for the next stage, the shared flags of the morph, move and camera components are
			// set, and the eat count is cleared.
			time_scale = 0;
			playMode = 0;

			game_MeshMorpher_part1.initFlag = true;
			game_EndChikuwa_part1.ChikuwaEatCount = 0;
			game_moveObject_part1.ikResetFlag = true;
			game_MeshMorpher_part1.morpFlag = true;
			game_MeshMorpher_part1.morpNo = 0;
			game_ChikuwaCamera_part1.mainCase = 3;
			PlayAudioClip(btn_se, transform.position, 1.0f);

			gameStartFlag = true;
			spGameModeFlag = false;
			tenmetsuCount = 0;
			showNextButton = false;
		}
		else
		{
			// While a command is active, each case draws its arrows and banner and raises sp_flag
			// only while the matching stroke is active, adding held time on Repaint.
			if (spGameModeFlag)
			{//超絶指令対応
				switch (spGameModeNo)
				{

					// Command 0 accepts an up or down stroke.
					case 0:
						if ((stroke_dir == "up") || (stroke_dir == "down"))
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}
						img_w = ya_up.width * asp;
						img_h = ya_up.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 100 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_up;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						img_y = Screen.height - img_h - 200 * asph;
						buttonStyle.normal.background = ya_down;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						img_w = pl_updown.width * asp;
						img_h = pl_updown.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 230 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_updown;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						break;
					// Command 1 accepts a right or left stroke, with arrows at both screen edges.
					case 1:
						if ((stroke_dir == "right") || (stroke_dir == "left"))
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}

						img_w = pl_rightleft.width * asp;
						img_h = pl_rightleft.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 220 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_rightleft;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						img_w = ya_up.width * asp;
						img_h = ya_up.height * asph;
						img_x = 15 * asp;
						img_y = (Screen.height - img_h) / 2;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_left;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						img_x = Screen.width - img_w - 15 * asp;
						buttonStyle.normal.background = ya_right;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
					// Commands 2 and 3 follow the loop flags set elsewhere instead of stroke_dir.
					case 2:
						if (roop_right_flag)
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}

						img_w = ya_roop_right.width * asp;
						img_h = ya_roop_right.height * asp;
						img_x = (Screen.width - img_w) / 2;
						img_y = (Screen.height - img_h) / 2;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_roop_right;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						img_w = pl_roop_right.width * asp;
						img_h = pl_roop_right.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 220 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_roop_right;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
					case 3:
						if (roop_left_flag)
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}

						img_w = ya_roop_left.width * asp;
						img_h = ya_roop_left.height * asp;
						img_x = (Screen.width - img_w) / 2;
						img_y = (Screen.height - img_h) / 2;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_roop_left;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						img_w = pl_roop_left.width * asp;
						img_h = pl_roop_left.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 220 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_roop_left;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
					// Commands 4 and 5 accept the two diagonal pairs, with arrows at opposite
					// corners.
					case 4:
						if ((stroke_dir == "upright") || (stroke_dir == "downleft"))
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}
						img_w = ya_upright.width * asp;
						img_h = ya_upright.height * asph;
						img_x = Screen.width - img_w - 120 * asp;
						img_y = 120 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_upright;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						img_x = 120 * asp;
						img_y = Screen.height - img_h - 250 * asph;
						buttonStyle.normal.background = ya_downleft;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						img_w = pl_updown2.width * asp;
						img_h = pl_updown2.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 230 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_updown2;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
					case 5:
						if ((stroke_dir == "upleft") || (stroke_dir == "downright"))
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}



						img_w = ya_upleft.width * asp;
						img_h = ya_upleft.height * asph;
						img_x = 120 * asp;
						img_y = 120 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = ya_upleft;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						img_x = Screen.width - img_w - 120 * asp;
						img_y = Screen.height - img_h - 250 * asph;
						buttonStyle.normal.background = ya_downright;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

						img_w = pl_updown2.width * asp;
						img_h = pl_updown2.height * asph;
						img_x = (Screen.width - img_w) / 2;
						img_y = 230 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_updown2;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
					// Command 6 accepts only the stroke named "renzoku", and its banner is drawn
					// at double size.
					case 6:
						if (stroke_dir == "renzoku")
						{
							sp_flag = true;
							if (Event.current.type == EventType.Repaint) sp_kosu_count += Time.deltaTime;
						}
						else
						{
							sp_flag = false;
						}

						img_w = pl_renzoku.width * asp * 2;
						img_h = pl_renzoku.height * asph * 2;
						img_x = (Screen.width - img_w) / 2;
						img_y = 230 * asph;
						buttonStyle.fixedWidth = img_w;
						buttonStyle.fixedHeight = img_h;
						buttonStyle.normal.background = pl_renzoku;
						GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);
						break;
				}
			}
			else { 
				// When no command is active a new one is chosen at once, clearing held time and
				// stamping the start time.
				sp_kosu_count = 0;
				sp_flag = false;
				spGameModeFlag = true;
				tenmetsuCount = Time.time;

				// Stage 0 chooses from commands 0 to 3 and later stages from 0 to 6, always
				// leaving out the current one; if the current is 2 on stage 0, nums is {0, 1, 3}.
				// This needs spGameModeNo inside that range so that the array is filled exactly.
				if (game_ChikuwaCamera_part1.stageMainNo == 0)
				{
					int[] nums = new int[3];
					int numsNo = 0;
					for (int i = 0; i < 4; i++)
					{
						if (spGameModeNo == i)
						{
							continue;
						}
						nums[numsNo] = i;
						numsNo++;
					}
					// Random.Range with integers excludes its upper bound, so the index is 0, 1 or
					// 2.
					spGameModeNo = nums[Random.Range(0, 3)];
				}
					else
				{
					int[] nums = new int[6];
					int numsNo = 0;
					for (int i = 0; i <7; i++)
					{
						if (spGameModeNo == i)
						{
							continue;
						}
						nums[numsNo] = i;
						numsNo++;
					}
					spGameModeNo = nums[Random.Range(0, 6)];
				}

				

				// Clears the step result and stamps when this command began.
				step_ok_flag = false;
				step_font_time = Time.time;
			}
			// A step message image is drawn over the screen until one second has passed since
			// step_font_time2; both the flag and that time are set outside this method.
			if (step_font_flag)
			{
				img_w = step_font[0].width * asp;
				img_h = step_font[0].height * asph;
				img_x = (Screen.width - img_w) / 2;
				img_y = (Screen.height - img_h) / 2;
				buttonStyle.fixedWidth = img_w;
				buttonStyle.fixedHeight = img_h;
				buttonStyle.normal.background = step_font[step_font_no];
				GUI.Label(new Rect(img_x, img_y, img_w, img_h), dummyTex, buttonStyle);

				if ((Time.time - step_font_time2) > 1)
				{
					step_font_flag = false;
				}
			}
		}

		
	}

	//----------------------------------------------------------
	// 音を出す関数
	//----------------------------------------------------------
	private AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		// Each sound gets its own temporary object and source, so several sounds can overlap
		// without cutting each other off.
		GameObject go = new GameObject("One shot audio"); // Create the GameObject.

		go.transform.position = position; // Set its position.
		AudioSource source = go.AddComponent<AudioSource>(); // Add an audio source.

		source.rolloffMode = AudioRolloffMode.Logarithmic; // Set other properties.

		source.clip = clip;
		source.volume = volume;
		source.Play(); // Finally, play the clip.

		// The temporary object is destroyed once the clip's length has passed, which ends its
		// playback.
		Destroy(go, clip.length); // Delete the gameObject after the clip is finished.
		return source; // Return just in case.
	}// PlayAudioClip end.
}
