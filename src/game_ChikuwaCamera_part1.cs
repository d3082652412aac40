/*
 * Turns one-finger touch gestures into eating progress and moves a look target and a set of food
 * objects through a small per-frame state machine. Each LateUpdate first scores the gesture that
 * EatCountGUI.spGameModeNo selects: circles, back-and-forth swipes, diagonal swipes or taps.
 * Scoring adds the distance travelled into EatCountGUI.step_stroke and counts finished repetitions
 * in step_clear_count, and eat_reset turns enough of both into one eat. After that, mainCase and
 * pakuFlag pick the camera step, and in the eating step this frame's deltaPosition offsets the
 * look target and sets chikuwaMoveValue. State is shared through static fields here and on
 * EatCountGUI.
 */
using UnityEngine;

public class game_ChikuwaCamera_part1 : MonoBehaviour
{	
	/// <summary>
	/// Selects the step LateUpdate runs: 3 sets up the base objects and drops back to 0, 0 and 2
	/// capture the camera pose each frame, and 1 runs the eating sequence; any other value does
	/// nothing.
	/// </summary>
	public static int mainCase = 0;
	/// <summary>
	/// Conversion factors, pi/180 and 180/pi, used by the angle helpers near the end of the class.
	/// </summary>
	private float _DEG_TO_RAD = 0.017453f;
	private float _RAD_TO_DEG = 57.29577f;
	/// <summary>
	/// Used two ways: as the per-frame downward step while pakuFlag is 1, and as lastPos plus the
	/// finger offset while pakuFlag is 2; it is set back to lastPos at the end of every mainCase 1
	/// frame.
	/// </summary>
	private Vector3 targetPos = new Vector3(0f,0f,0f); 
	private Vector3 chikuwa2Pos = Vector3.zero;	
	public GameObject look_target;
	public GameObject chikuwa_target;
	public GameObject chikuwa2;
	public GameObject chikuwa_atari;
	public GameObject chikuwa3;
	public GameObject chikuwa3_atari;
	public GameObject chikuwa33;
	public GameObject banana;
	public GameObject chikuwa22;
	public GameObject banana2;
	/// <summary>
	/// Zero or negative; it is zeroed on each frame of the eating step, set only while a qualifying
	/// stroke moves, and clamped so it never goes below -0.2.
	/// </summary>
	public static float chikuwaMoveValue = 0f;
	public static bool cameraResetFlag;
	private Vector3 reset_targetPos = new Vector3(0f,0f,0f);
	/// <summary>
	/// Camera position captured by mainCase 0 or 2, or Start's look target pose; the finger offsets
	/// in the eating step are added to it.
	/// </summary>
	private Vector3 lastPos;
	/// <summary>
	/// 1 while the look target is falling, 2 once it has passed below y -30.
	/// </summary>
	private int pakuFlag;
	private Quaternion chikuwa2Rot;
	private Touch touchBefore0;
	private Touch touchBefore1;
	/// <summary>
	/// Zeroed at the start of every LateUpdate and filled only on one-finger frames, so the eating
	/// step sees zero movement with no fingers or with two or more.
	/// </summary>
	public static Vector2 deltaPosition = Vector2.zero;
	private Touch touch0;
	private Touch touch1;
	/// <summary>
	/// Directions of the circle in progress, in order: 0 up, 1 right, 2 down, 3 left; en_count is
	/// how many slots are filled.
	/// </summary>
	private int[] en_way = new int[4];
	private int en_count;
	private float mpBefore0;
	private float mpBefore1;
	public AudioClip eat_se;
	public static int stageMainNo = 0;
	
	void LateUpdate ()
	{
		deltaPosition = Vector2.zero;
		
		int touchCount = Input.touchCount;
		
		if(cameraResetFlag)
		{
			cameraResetFlag = false;
		}
		// While either DeviceMenu hover flag is set, touches are ignored, but the camera step
		// below still runs.
		if(!DeviceMenu.iconHover && !DeviceMenu.iconHover2)
		{
			if(touchCount == 1)
			{
				// stroke_dir is cleared on each one-finger frame and refilled only by a moving
				// stroke, so stroke_dir_before holds the previous one-finger frame's direction; a
				// reversal counts only between two back-to-back moving frames.
				EatCountGUI.stroke_dir_before = EatCountGUI.stroke_dir;
				EatCountGUI.stroke_dir = string.Empty;
				
				touch0 = Input.GetTouch(0);
				// On the first frame of a touch, before and current are equal, so the distance is
				// zero and the direction tests below find a tie.
				if(touch0.phase == TouchPhase.Began){touchBefore0 = touch0;}
				
				deltaPosition = touch0.deltaPosition;
				
				if(EatCountGUI.spGameModeFlag)
				{
					if(EatCountGUI.spGameModeNo == 2 || EatCountGUI.spGameModeNo == 3)
					{
						//マスグ動作
						float moveDistance = Vector2.Distance(touchBefore0.position,touch0.position);
						// The larger axis sets the direction; when |dx| equals |dy|, as with no
						// movement, neither branch runs and roop_stroke_dir keeps its last value.
						if(Mathf.Abs(touchBefore0.position.x - touch0.position.x) > Mathf.Abs(touchBefore0.position.y - touch0.position.y))
						{//左
							if(touchBefore0.position.x - touch0.position.x > 0f)
							{
								EatCountGUI.roop_stroke_dir = "left";
								EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								
								// The first direction of a circle is stored as is; repeating the
								// last stored direction is ignored; a new direction is judged by
								// how many are already stored.
								if(en_count == 0)
								{
									en_way[0] = 3;
									en_count++;
								}
								else if(en_way[en_count-1] != 3)
								{
									switch(en_count)
									{
										// Going straight back (right then left) drops the circle.
										// Otherwise the first turn fixes roop_right_or_left: 1 for
										// the up, right, down, left order and 2 for the reverse,
										// so up then left gives 2 and down then left gives 1.
										case 1:
											if(en_way[en_count-1] == 1)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 3;
												if(en_way[en_count-1] == 0){EatCountGUI.roop_right_or_left = 2;}
												else{EatCountGUI.roop_right_or_left = 1;}
											}
											break;
										// The second turn also fails when it returns to the
										// direction two steps back, e.g. left, up, left resets.
										case 2:
											if(en_way[en_count-1] == 1)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(en_way[en_count-2] == 3)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 3;
											}
											break;
										// The fourth direction is not stored; it raises the flag
										// that matches the turn order fixed at the first turn, and
										// the increment below takes en_count to 4.
										case 3:
											if(en_way[en_count-1] == 1)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(EatCountGUI.roop_right_or_left == 1){EatCountGUI.roop_right_flag = true;EatCountGUI.roop_left_flag = false;}
											else{EatCountGUI.roop_right_flag = false;EatCountGUI.roop_left_flag = true;}
											
											break;
									}
									
									// After a reset en_count stays 0, so the next stroke starts a
									// new circle.
									if(en_count != 0){en_count++;}
									
								}
								
							}
							else
							{
								EatCountGUI.roop_stroke_dir = "right";
								EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								//右
								if(en_count == 0)
								{
									en_way[0] = 1;
									en_count++;
								}
								else if(en_way[en_count-1] != 1)
								{
									switch(en_count)
									{
										// Right after up gives 1 and right after down gives 2, the
										// same order code as in the left branch.
										case 1:
											if(en_way[en_count-1] == 3)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 1;
												if(en_way[en_count-1] == 0){EatCountGUI.roop_right_or_left = 1;}
												else{EatCountGUI.roop_right_or_left = 2;}
											}
											break;
										case 2:
											if(en_way[en_count-1] == 3)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(en_way[en_count-2] == 1)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 1;
											}
											break;
										case 3:
											if(en_way[en_count-1] == 3)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(EatCountGUI.roop_right_or_left == 1){EatCountGUI.roop_right_flag = true;EatCountGUI.roop_left_flag = false;}
											else{EatCountGUI.roop_right_flag = false;EatCountGUI.roop_left_flag = true;}
											
											break;
									}
									
									if(en_count != 0){en_count++;}
								}
							}
						}
						else if(Mathf.Abs(touchBefore0.position.x - touch0.position.x) < Mathf.Abs(touchBefore0.position.y - touch0.position.y))
						{//下
							if(touchBefore0.position.y - touch0.position.y > 0f)
							{
								EatCountGUI.roop_stroke_dir = "down";
								EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								if(en_count == 0)
								{
									en_way[0] = 2;
									en_count++;
								}
								else if(en_way[en_count-1] != 2)
								{
									switch(en_count)
									{
										// Down after right gives 1 and down after left gives 2.
										case 1:
											if(en_way[en_count-1] == 0)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 2;
												if(en_way[en_count-1] == 1){EatCountGUI.roop_right_or_left = 1;}
												else{EatCountGUI.roop_right_or_left = 2;}
											}
											break;
										case 2:
											if(en_way[en_count-1] == 0)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(en_way[en_count-2] == 2)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 2;
											}
											break;
										case 3:
											if(en_way[en_count-1] == 0)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(EatCountGUI.roop_right_or_left == 1){EatCountGUI.roop_right_flag = true;EatCountGUI.roop_left_flag = false;}
											else{EatCountGUI.roop_right_flag = false;EatCountGUI.roop_left_flag = true;}
											
											break;
									}
									
									if(en_count != 0){en_count++;}
								}
							}
							else
							{
								EatCountGUI.roop_stroke_dir = "up";
								EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								//上
								if(en_count == 0)
								{
									en_way[0] = 0;
									en_count++;
								}
								else if(en_way[en_count-1] != 0)
								{
									switch(en_count)
									{
										// Up after left gives 1 and up after right gives 2.
										case 1:
											if(en_way[en_count-1] == 2)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 0;
												if(en_way[en_count-1] == 1){EatCountGUI.roop_right_or_left = 2;}
												else{EatCountGUI.roop_right_or_left = 1;}
											}
											break;
										case 2:
											if(en_way[en_count-1] == 2)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(en_way[en_count-2] == 0)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else
											{
												en_way[en_count] = 0;
											}
											break;
										case 3:
											if(en_way[en_count-1] == 2)
											{
												en_count = 0;
												EatCountGUI.roop_stroke_dir = string.Empty;
												EatCountGUI.roop_right_flag = false;
												EatCountGUI.roop_left_flag = false;
											}
											else if(EatCountGUI.roop_right_or_left == 1){EatCountGUI.roop_right_flag = true;EatCountGUI.roop_left_flag = false;}
											else{EatCountGUI.roop_right_flag = false;EatCountGUI.roop_left_flag = true;}
											
											break;
									}
									
									if(en_count != 0){en_count++;}
									
								}
							}
							
						}
						
						if(EatCountGUI.spGameModeFlag)
						{
							if(touchCount == 0){EatCountGUI.roop_stroke_dir = string.Empty;}
							// A full four-direction circle is scored only when its order fits the
							// mode: roop_right_flag (order 1) for mode 2, roop_left_flag (order 2)
							// for mode 3. Circles one and two take step_clear_count to 2, and the
							// third makes it 3 and calls eat_reset.
							if(en_count > 3)
							{
								en_count = 0;
								EatCountGUI.roop_right_or_left = 0;
								if(EatCountGUI.spGameModeNo == 2)
								{
									if(EatCountGUI.roop_right_flag)
									{
										EatCountGUI.step_clear_count++;
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
								}
								else if(EatCountGUI.spGameModeNo == 3)
								{
									if(EatCountGUI.roop_left_flag)
									{
										EatCountGUI.step_clear_count++;
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
								}
							}
							
							// An emptied roop_stroke_dir, set by any reset above, also drops the
							// flags and the partial circle.
							if(EatCountGUI.roop_stroke_dir == string.Empty)
							{
								EatCountGUI.roop_right_flag = false;
								EatCountGUI.roop_left_flag = false;
								en_count = 0;
								EatCountGUI.roop_right_or_left = 0;
							}
						}
						
					}
					else if(EatCountGUI.spGameModeNo == 0 || EatCountGUI.spGameModeNo == 1)
					{
						if(EatCountGUI.spGameModeFlag)
						{
							//スマ動作
							if(touch0.phase == TouchPhase.Moved)
							{
								float moveDistance = Vector2.Distance(touchBefore0.position,touch0.position);
								
								// Mode 1 counts horizontal reversals and mode 0 vertical ones;
								// strokes on the other axis still set stroke_dir and add to
								// step_stroke.
								if(Mathf.Abs(touchBefore0.position.x - touch0.position.x) > Mathf.Abs(touchBefore0.position.y - touch0.position.y))
								{
									if(touchBefore0.position.x - touch0.position.x < 0f)
									{
										//右
										if(EatCountGUI.stroke_dir_before == "left")
										{
											if(EatCountGUI.spGameModeNo == 1)
											{
												EatCountGUI.move_rightleft_updown = 2;
												EatCountGUI.step_clear_count++;
												if(EatCountGUI.step_clear_count > 2)
												{
													eat_reset();
												}
											}
										}
										EatCountGUI.stroke_dir = "right";
										// step_stroke grows by pixels moved times frame time, e.g.
										// 30 px in a 0.0167 s frame adds 0.5. It is added after
										// the reversal check and cleared whenever no finger
										// touches, so the 80 that eat_reset needs must build up
										// within one touch.
										EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
									}
									else
									{
										//左
										if(EatCountGUI.stroke_dir_before == "right")
										{
											if(EatCountGUI.spGameModeNo == 1)
											{
												EatCountGUI.move_rightleft_updown = 2;
												EatCountGUI.step_clear_count++;
												if(EatCountGUI.step_clear_count > 2)
												{
													eat_reset();
												}
											}
										}
										EatCountGUI.stroke_dir = "left";
										EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
									}
								}
								else if(Mathf.Abs(touchBefore0.position.x - touch0.position.x) < Mathf.Abs(touchBefore0.position.y - touch0.position.y))
								{
									if(touchBefore0.position.y - touch0.position.y < 0f)
									{
										//上
										if(EatCountGUI.stroke_dir_before == "down")
										{
											if(EatCountGUI.spGameModeNo == 0)
											{
												EatCountGUI.move_rightleft_updown = 1;
												EatCountGUI.step_clear_count++;
												if(EatCountGUI.step_clear_count > 2)
												{
													eat_reset();
												}
											}
										}
										EatCountGUI.stroke_dir = "up";
										EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
									}
									else
									{
										//下
										if(EatCountGUI.stroke_dir_before == "up")
										{
											if(EatCountGUI.spGameModeNo == 0)
											{
												EatCountGUI.move_rightleft_updown = 1;
												EatCountGUI.step_clear_count++;
												if(EatCountGUI.step_clear_count > 2)
												{
													eat_reset();
												}
											}
										}
										EatCountGUI.stroke_dir = "down";
										EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
									}
								}
							}
						}
					}
					else if(EatCountGUI.spGameModeNo == 4)
					{
						//ナナメスマ左下<->右上
						if(EatCountGUI.spGameModeFlag)
						{
							if(touch0.phase == TouchPhase.Moved)
							{
								float moveDistance = Vector2.Distance(touchBefore0.position,touch0.position);
								
								// Diagonal modes need both axes to move the same way; a purely
								// horizontal or vertical frame leaves stroke_dir empty, so the next
								// diagonal reversal does not count.
								if(touch0.position.x > touchBefore0.position.x && touch0.position.y > touchBefore0.position.y)
								{
									//右上
									if(EatCountGUI.stroke_dir_before == "downleft")
									{
										EatCountGUI.move_rightleft_updown = 2;
										EatCountGUI.step_clear_count++;
										
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
									EatCountGUI.stroke_dir = "upright";
									EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								}
								else if(touch0.position.x < touchBefore0.position.x && touch0.position.y < touchBefore0.position.y)
								{
									//左下
									if(EatCountGUI.stroke_dir_before == "upright")
									{
										EatCountGUI.move_rightleft_updown = 2;
										EatCountGUI.step_clear_count++;
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
									EatCountGUI.stroke_dir = "downleft";
									EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								}
							}
						}
					}
					else if(EatCountGUI.spGameModeNo == 5)
					{
						//ナナメスマ右下<->左上
						if(EatCountGUI.spGameModeFlag)
						{
							if(touch0.phase == TouchPhase.Moved)
							{
								float moveDistance = Vector2.Distance(touchBefore0.position,touch0.position);
								
								if(touch0.position.x < touchBefore0.position.x && touch0.position.y > touchBefore0.position.y)
								{
									//左上
									if(EatCountGUI.stroke_dir_before == "downright")
									{
										EatCountGUI.move_rightleft_updown = 2;
										EatCountGUI.step_clear_count++;
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
									EatCountGUI.stroke_dir = "upleft";
									EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								}
								else if(touch0.position.x > touchBefore0.position.x && touch0.position.y < touchBefore0.position.y)
								{
									//右下
									if(EatCountGUI.stroke_dir_before == "upleft")
									{
										EatCountGUI.move_rightleft_updown = 2;
										EatCountGUI.step_clear_count++;
										if(EatCountGUI.step_clear_count > 2)
										{
											eat_reset();
										}
									}
									EatCountGUI.stroke_dir = "downright";
									EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
								}
							}
						}
					}
					else if(EatCountGUI.spGameModeNo == 6)
					{
						//連続指タップ
						if(EatCountGUI.spGameModeFlag)
						{
							if(touch0.phase == TouchPhase.Ended)
							{
								// Each finger lift counts one tap and adds a fixed 400 *
								// deltaTime, about 6.7 at 60 fps. This mode keeps step_stroke when
								// fingers lift, and the check runs before the add, so at that rate
								// the eat lands on about the 13th tap.
								float moveDistance = 400;
								EatCountGUI.step_clear_count++;
								if(EatCountGUI.step_clear_count > 2)
								{
									eat_reset();
								}
								EatCountGUI.stroke_dir = "renzoku";
								EatCountGUI.step_stroke += moveDistance * Time.deltaTime;
							}
						}
					}
				}
				// The previous touch is stored only in the one-finger path; a new touch starts
				// from its own first point.
				touchBefore0 = touch0;
			}
			else if(touchCount >= 2)
			{
			
				// With two or more fingers nothing is scored and step_stroke is kept; with exactly
				// two, both touches become the previous ones, so going back to one finger compares
				// against the last two-finger position.
				touch0 = Input.GetTouch(0);
				touch1 = Input.GetTouch(1);
				
				if(touchCount == 1)
				{
					touchBefore0 = Input.GetTouch(0);
				}
				else if(touchCount == 2)
				{
					touchBefore0 = Input.GetTouch(0);
					touchBefore1 = Input.GetTouch(1);
				}
			}
			else
			{
				// With no finger, stroke progress is cleared except in tap mode, and step_ok_flag
				// is re-armed, so after an eat the finger must lift before eat_reset can succeed
				// again.
				if(EatCountGUI.spGameModeNo != 6){EatCountGUI.step_stroke = 0f;}
				EatCountGUI.step_ok_flag = true;
			}
		}
		
		// In replay mode the look target is held at the reset pose and pakuFlag is kept at 1, so
		// the eating sequence would start again from the fall.
		if(EatCountGUI.playMode == 2)
		{//リプレイ用処理
			look_target.transform.position = reset_targetPos;
			pakuFlag = 1;
		}
		else
		{
			switch(mainCase)
			{
				
				// mainCase is set back to 0 first so this setup runs once; stage 0 shows
				// chikuwa22, any other stage shows banana2, and the eaten-state objects are
				// hidden.
				case 3:
					
					//ベースでの初期化
					mainCase = 0;
					
					chikuwa3.active = false;
					chikuwa3_atari.active = false;
					chikuwa33.active = false;
					banana.active = false;
					
					chikuwa22.active = false;
					banana2.active = false;
					if(stageMainNo == 0)
					{
						chikuwa22.active = true;
						banana2.active = false;
					}
					else
					{
						chikuwa22.active = false;
						banana2.active = true;
					}
					
					break;
				
				case 0:
				case 2:
					
					// Runs every frame, so the reset pose and lastPos follow the camera until
					// mainCase becomes 1.
					look_target.transform.position = transform.position;
					look_target.transform.rotation = transform.rotation;
					
					reset_targetPos = look_target.transform.position;
					
					lastPos = transform.position;
					
					chikuwa2Pos = chikuwa2.transform.position;
					chikuwa2Rot = chikuwa2.transform.rotation;
					
					pakuFlag = 1;
					chikuwa2.active = true;
					
					break;
					
				case 1:
					if(pakuFlag == 1)
					{
						// The look target drops 200 units per second; from y 6.4 it passes -30
						// after about 0.18 s (36.4 / 200), about 11 frames at 60 fps. Meanwhile
						// chikuwa2 is held at its captured pose.
						targetPos = new Vector3(0f,-200f * Time.deltaTime,0f);
						look_target.transform.position += targetPos;
						
						
						chikuwa2.transform.position = chikuwa2Pos;
						chikuwa2.transform.rotation = chikuwa2Rot;
						
						if(look_target.transform.position.y < -30f)
						{
							pakuFlag = 2;
						}
						
					}
					else if(pakuFlag == 2)
					{//パク判定
						
						// Runs on every frame until mainCase changes: the uneaten food is hidden
						// and the eaten set is shown, with chikuwa33 for stage 0 and banana for
						// other stages.
						chikuwa2.active = false;
						chikuwa22.active = false;
						banana2.active = false;
						chikuwa3.active = true;
						chikuwa3_atari.active = true;
						if(stageMainNo == 0)
						{
							chikuwa33.active = true;
						}
						else
						{
							banana.active = true;
						}
						
						// Captured before chikuwa2 is moved below, so these keep the previous
						// frame's placement.
						chikuwa2Pos = chikuwa2.transform.position;
						chikuwa2Rot = chikuwa2.transform.rotation;
						// The first three rows of worldToLocalMatrix, once normalized, are the
						// world directions of chikuwa3's local X, Y and Z axes for a rotated and
						// scaled transform. chikuwa2 is placed at their sum, about 1.73 units from
						// the world origin, not from chikuwa3, and takes chikuwa3's rotation.
						Matrix4x4 m = chikuwa3.transform.worldToLocalMatrix;
						Vector3 localX = new Vector3(m.m00, m.m01, m.m02).normalized;
						Vector3 localY = new Vector3(m.m10, m.m11, m.m12).normalized;
						Vector3 localZ = new Vector3(m.m20, m.m21, m.m22).normalized;
						
						chikuwa2.transform.position = localX * 1f + localY * 1f + localZ * 1f;
						chikuwa2.transform.rotation = chikuwa3.transform.rotation;
						
						// Each frame starts from no pull and the reset pose, and only a qualifying
						// stroke on this frame changes them, so the look target snaps back when
						// the finger stops.
						chikuwaMoveValue = 0f;
						look_target.transform.position = reset_targetPos;
						
						// False after an eat, so finger movement is ignored here until all fingers
						// lift.
						if(EatCountGUI.step_ok_flag)
						{
							if(EatCountGUI.spGameModeNo == 6)
							{
								// Tap mode pulls only on a frame where the stored first touch has
								// just begun.
								if(touch0.phase == TouchPhase.Began)
								{
									chikuwaMoveValue = -0.3f;
								}
							}
							else if(EatCountGUI.spGameModeNo == 2)
							{
								// Mode 2 also follows the finger while the circle stroke is
								// heading right, and mode 3 while it heads left, even without
								// sp_flag.
								if(EatCountGUI.sp_flag || EatCountGUI.roop_stroke_dir == "right")
								{
									if(deltaPosition.x != 0 || deltaPosition.y != 0)
									{
										//移動反映
										targetPos += new Vector3(deltaPosition.x * Time.deltaTime * 700f,deltaPosition.y * Time.deltaTime * 700f + 1f,0f);
										look_target.transform.position = targetPos;
										// Example: sp_kosu_count 0, 60 fps and 20 px of total
										// movement give -(0.5) * 0.4 * 0.0167 * 20 ≈ -0.067;
										// sp_kosu_count 2 with 30 px gives -0.5, clamped to -0.2.
										chikuwaMoveValue = -(0.5f+EatCountGUI.sp_kosu_count) * 0.4f * Time.deltaTime * (Mathf.Abs(deltaPosition.x) + Mathf.Abs(deltaPosition.y));
										
										if(chikuwaMoveValue < -0.2f){chikuwaMoveValue = -0.2f;}
									}
								}
							}
							else if(EatCountGUI.spGameModeNo == 3)
							{
								if(EatCountGUI.sp_flag || EatCountGUI.roop_stroke_dir == "left")
								{
									if(deltaPosition.x != 0 || deltaPosition.y != 0)
									{
										//移動反映
										targetPos += new Vector3(deltaPosition.x * Time.deltaTime * 700f,deltaPosition.y * Time.deltaTime * 700f + 1f,0f);
										look_target.transform.position = targetPos;
										chikuwaMoveValue = -(0.5f+EatCountGUI.sp_kosu_count) * 0.4f * Time.deltaTime * (Mathf.Abs(deltaPosition.x) + Mathf.Abs(deltaPosition.y));
										
										if(chikuwaMoveValue < -0.2f){chikuwaMoveValue = -0.2f;}
									}
								}
							}
							else if(EatCountGUI.sp_flag)
							{
								if(deltaPosition.x != 0 || deltaPosition.y != 0)
								{
									//移動反映
									targetPos += new Vector3(deltaPosition.x * Time.deltaTime * 700f,deltaPosition.y * Time.deltaTime * 700f + 1f,0f);
									look_target.transform.position = targetPos;
									chikuwaMoveValue = -(0.5f+EatCountGUI.sp_kosu_count) * 0.4f * Time.deltaTime * (Mathf.Abs(deltaPosition.x) + Mathf.Abs(deltaPosition.y));
									
									if(chikuwaMoveValue < -0.2f){chikuwaMoveValue = -0.2f;}
								}
							}
						}
					}
					
					// Puts targetPos back on the base position for the next frame's offset, after
					// both pakuFlag steps.
					targetPos = lastPos;
					
					break;
				
				default:
					
					break;
				
			}
		}
	}
	
	void Start()
	{
		// Freezing rotation keeps physics from turning this object.
		if(rigidbody){rigidbody.freezeRotation = true;}
		// Start state: only chikuwa22 is shown and chikuwa2 stays hidden until mainCase 0 or 2
		// shows it.
		chikuwa22.active = true;
		banana2.active = false;
		chikuwa3.active = false;
		chikuwa3_atari.active = false;
		chikuwa33.active = false;
		banana.active = false;
		mainCase = 0;
		pakuFlag = 1;
		chikuwa2.active = false;
		
		// Fixed start pose; reset_targetPos and lastPos both start here until mainCase 0 or 2
		// copies the camera pose.
		look_target.transform.position = new Vector3(0f,6.445545f,-14.30775f);
		look_target.transform.rotation = Quaternion.identity;
		reset_targetPos = look_target.transform.position;
		
		lastPos = reset_targetPos;
		
		chikuwa2Pos = chikuwa2.transform.position;
		chikuwa2Rot = chikuwa2.transform.rotation;
		
		// A static value outlives the scene, so it is set back to stage 0 on each Start.
		stageMainNo = 0;
		
	}
	
	/// <summary>
	/// The square root of a square is the absolute value, so the result is asin(z / sqrt(sqrt(|x| +
	/// |y|) + |z|)) in degrees; e.g. (1, 0, 1) gives asin(1 / 1.414) = 45. A zero vector gives 0/0,
	/// which is NaN.
	/// </summary>
	float GetAngleX(Vector3 _v)
	{
		// 計算簡単化のため二乗根で
		float _i = Mathf.Sqrt (_v.x*_v.x);
		float _j = Mathf.Sqrt (_v.y*_v.y);
		float _k = Mathf.Sqrt (_v.z*_v.z);
		
		// 求めた角度を返す
		return Mathf.Asin (_v.z / Mathf.Sqrt(Mathf.Sqrt(_i + _j) + _k)) * _RAD_TO_DEG;
	}
	
	// Z軸の角度を求める
	float GetAngleZ(Vector3 _v)
	{
		// 計算簡単化のため二乗根で
		float _i = Mathf.Sqrt (_v.x*_v.x);
		float _j = Mathf.Sqrt (_v.y*_v.y);
		
		// 求めた角度を返す
		float _angle = Mathf.Asin(_v.x / Mathf.Sqrt(_i + _j)) * _RAD_TO_DEG;
		_angle = RoundAngle (_angle);
		return (_angle);
	}
	
	/// <summary>
	/// Non-negative angles are divided by 360 (90 gives 0.25); negative ones first become 360 + a /
	/// 360, so -90 gives 359.75 and then about 0.9993.
	/// </summary>
	float RoundAngle(float _a)
	{
		if(_a < 0)
		{
			_a = 360.0f + _a / 360.0f;
		}
		_a /= 360.0f;
		return _a;
	}
	
	// 回転
	void Rotate3D(Vector3 _v1, float _ax, float _az, float _d, Vector3 _v2)
	{
		// Computes a point at distance _d from _v1: x gains d·cos(ax)·sin(az), y loses
		// d·cos(ax)·cos(az), and z gains d·sin(ax); with ax 0, az 0 and d 1 the point is 1 below
		// _v1 on y.
		float tnum = Mathf.Cos(_ax * _DEG_TO_RAD);
		
		// 回転して足したベクトルを反映
		_v2.x = _v1.x + _d*tnum*Mathf.Sin(_az*_DEG_TO_RAD);
		_v2.y = _v1.y - _d*tnum*Mathf.Cos(_az*_DEG_TO_RAD);
		_v2.z = _v1.z + _d*Mathf.Sin(_ax*_DEG_TO_RAD);
		
	}
	
	/// <summary>
	/// Called on each counted repetition once step_clear_count passes 2; it does nothing while
	/// step_ok_flag is false or step_stroke is below 80, and the count stays above 2, so the next
	/// repetition tries again.
	/// </summary>
	void eat_reset()
	{
		//リセット
		if(!EatCountGUI.step_ok_flag){return;}
		
		if(EatCountGUI.step_stroke >= 80)
		{
			EatCountGUI.step_stroke = 0f;
			EatCountGUI.step_clear_count = 0;
			game_EndChikuwa_part1.ChikuwaEatCount ++;
			
			PlayAudioClip(eat_se,transform.position,1f);
			
			// With spGameModeFlag false, no gesture mode is scored until it is set again.
			EatCountGUI.spGameModeFlag = false;
			
			game_moveObject_part1.ikResetFlag = true;
			// The morph moves to 2 only from states 1, 4 or 5.
			if(game_MeshMorpher_part1.morpNo == 1 || game_MeshMorpher_part1.morpNo == 4 || game_MeshMorpher_part1.morpNo == 5)
			{
				game_MeshMorpher_part1.morpNo = 2;
				game_MeshMorpher_part1.morpFlag = true;
			}
			
			
			EatCountGUI.step_font_flag = true;
			
			// step_font_no comes from the seconds since step_font_time, e.g. 1.5 s gives 1 and 3 s
			// or more gives 3.
			if(Time.time - EatCountGUI.step_font_time < 1f)
			{
				EatCountGUI.step_font_no = 0;
			}
			else if(Time.time - EatCountGUI.step_font_time < 2f)
			{
				EatCountGUI.step_font_no = 1;
			}
			else if(Time.time - EatCountGUI.step_font_time < 3f)
			{
				EatCountGUI.step_font_no = 2;
			}
			else
			{
				EatCountGUI.step_font_no = 3;
			}
			
			EatCountGUI.step_font_time2 = Time.time;
			
			// Blocks further eats and the eating-step pull until all fingers lift.
			EatCountGUI.step_ok_flag = false;
		}
		
	}

AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
{
      // Plays on a temporary object at the given position with logarithmic rolloff, so it gets
      // quieter with distance from the listener; the object is destroyed once the clip's length
      // has passed.
      var go = new GameObject ("One shot audio");
      go.transform.position = position;
      var source = go.AddComponent<AudioSource> ();
      source.rolloffMode = AudioRolloffMode.Logarithmic;
      source.clip = clip;
      source.volume = volume;
      source.Play ();
      Destroy (go, clip.length);
      return source;
}
	
}
