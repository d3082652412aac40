/*
 * Animates a face mesh by blending vertex positions between pairs of meshes, taking vertices above
 * y 18.5 from a separate eye set that a random blink timer steers. Other scripts request
 * expressions by setting the static morpNo and morpFlag. Update turns each request into a
 * source/target pair (SNo, ENo) and moves m_AutomaticTime from 0 to 1 over m_OneLoopLength
 * seconds. A finished morph can chain the next one, which forms the chewing loop, hit handling and
 * eat-count rank changes; gamePlayMode 3 resets the round.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class game_MeshMorpher : MonoBehaviour {
	public Texture	DefaultTex;
	public Texture	ChangeTex;
	public Animation	a;					//	アニメーションコンポーネント
	public string		animeS;				//	アニメ名

	public Mesh[] m_Meshes = null;
	private Mesh m_Mesh = null;
    public	Mesh[] eye_Meshes = null;
    private	Mesh eye_Mesh = null;
	public float  m_OneLoopLength = 0.1f;
	public float  eye_OneLoopLength = 1.0f;
	public WrapMode  m_WrapMode;
	
	private bool m_AnimateAutomatically = true;
	public	static	int		gamePlayMode;
	public	static	int		zankiCount;

	public	static	bool	morpFlag;
	public	static	int		morpNo;				//	atama+ hairumodoru
	public	static	float	m_AutomaticTime = 0f;

	public	static	float	EyeFloat;
	//	半目関連
	private	float	EyeOpenMax = 1.0f;
	private	float	EyeOpenMin = 0.0f;
	private	int		MabatakiMode = 0;
	private	int		bMabatakiFrequency = 30;
	private	float	dwMabatakiSpeed;
	private	int		bMabatakiFlags;
	private	float	dwMabatakiTime = 0;
	private	float	EL_Frame;
	private	int		MabatakiCnt = 0;
	private	int		MabatakiCnt2 = 0;

	private	int		SNo;				//	現在のモーフナンバー
	private	int		ENo;				//	次のモーフナンバー
	
	
	public	static	bool	damegeFlag = false;		//	ダメージを受けていれば true
	private	bool	damegeFlag2 = false;	//	ダメージを受けていれば true
	private	float	damegeTime = 0;
	
	private	int		damege_before_No = 0;
	private	float	EYE_Max;
	
	private	int		MoguMoguCount;
	
	private	bool	peaceFlag = false;
	private	float	LimitTime = 1.0f;
	
	private	int		mainRank;			//	進化レベル




	/// <summary>
	/// Vertex j follows the eye pair when eye_Meshes[esrcIndex] places it above y 18.5, and the
	/// body pair otherwise, so every mesh must share m_Mesh's vertex count and order.
	/// </summary>
	public void SetComplexMorph(int srcIndex, int dstIndex, float t,int esrcIndex, int edstIndex, float et){
        Vector3[] esrcVertices = eye_Meshes[esrcIndex].vertices;
        Vector3[] edstVertices = eye_Meshes[edstIndex].vertices;

		Vector3[] srcVertices = m_Meshes[srcIndex].vertices;
		Vector3[] dstVertices = m_Meshes[dstIndex].vertices;

		Vector3[] newVertices = new Vector3[m_Mesh.vertexCount];
		


		for (int j = 0; j < newVertices.Length; j++) {
			if ( esrcVertices[j].y > 18.5f ) {
	            newVertices[j] = Vector3.Lerp(esrcVertices[j], edstVertices[j], et);
			} else {
				newVertices[j] = Vector3.Lerp ( srcVertices[j], dstVertices[j], t );
			}
		}
		m_Mesh.vertices = newVertices;

        m_Mesh.RecalculateBounds();

	}



    /// <summary>
    /// The integer part of et picks eye meshes esrcIndex and esrcIndex+1, and the fraction blends
    /// them; that fraction is then raised to at least EYE_Max.
    /// </summary>
    public void SetMorph(int sno, int eno, float t , float et)
    {
		//	eye	and	mouth
		int		esrcIndex = (int)et;
		// Keeps esrcIndex+1 a valid index. For example, et 1.7 with three eye meshes gives the pair 1
		// and 2 at fraction 0.7.
		esrcIndex = Mathf.Clamp(esrcIndex, 0, eye_Meshes.Length - 2);
		
		float	et_Diff = et - esrcIndex;
		// EYE_Max eases toward a per-state floor: 1 when hurt, 0.6 or 0.4 in morphs 1, 4 and 5,
		// and 0.5, 0.3 or 0.2 otherwise. At a 0.016 s frame the factor is 0.16, so 0.2 moves to
		// 0.328 on the first hurt frame.
		if ( damegeFlag ) {
			EYE_Max = Mathf.Lerp ( EYE_Max, 1.0f, Time.deltaTime * 10 );
		} else if ( morpNo == 1 || morpNo == 4 || morpNo == 5 ) {
			if ( peaceFlag ) {
				EYE_Max = Mathf.Lerp ( EYE_Max, 0.6f, Time.deltaTime * 10 );
			} else {
				EYE_Max = Mathf.Lerp ( EYE_Max, 0.4f, Time.deltaTime * 10 );
			}
		} else {
			if ( peaceFlag ) {
				if ( EndChikuwa.ChikuwaTexChangeFlag ) {
					EYE_Max = Mathf.Lerp ( EYE_Max, 0.5f, Time.deltaTime * 10 );
				} else {
					EYE_Max = Mathf.Lerp ( EYE_Max, 0.3f, Time.deltaTime * 10 );
				}
			} else {
				EYE_Max = Mathf.Lerp ( EYE_Max, 0.2f, Time.deltaTime * 10 );
			}
		}
		// Example: et 1.3, esrcIndex 1 and EYE_Max 0.4 give 0.4.
		et_Diff = Mathf.Clamp ( et - esrcIndex, EYE_Max, 1 );
		EyeFloat = et_Diff;
		SetComplexMorph(sno, eno, t, esrcIndex, esrcIndex + 1, et_Diff);


    }
	
	
	void Start () {
		
		gamePlayMode = 0;
		
		
		
		a["p2"].speed = 2;
		a["p4"].speed = 1.5f;
		
		a["pp2"].speed = 2;
		a["pp4"].speed = 1.5f;
		
		a["ppp2"].speed = 2;
		a["ppp4"].speed = 1.5f;

	
		a.Play(	animeS );
		
		peaceFlag = false;
		
		damegeFlag = false;	
		damegeFlag2 = false;	
		damegeTime = 0;	
		mainRank = 0;
		
		zankiCount = 3;

	}
	
	/// <summary>
	/// enabled is set before the checks, so a failed check only clears m_AnimateAutomatically,
	/// which makes Update skip all morphing.
	/// </summary>
	void Awake () {
		
		//Make sure that MeshMorph is never on if AnimateAutomatic Is off
		enabled = m_AnimateAutomatically;
		
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		
		for (int i = 0; i < m_Meshes.Length; i++){
			if (m_Meshes[i] == null){
				Debug.Log("MeshMorpher mesh  "+i+" has not been setup correctly");
				m_AnimateAutomatically = false;
				return;
			}
		}
		if (m_Meshes.Length < 2){
			Debug.Log("The mesh morpher needs at least 2 source meshes");
			m_AnimateAutomatically = false;
			return;
		}
		
		filter.sharedMesh = m_Meshes[0];
		m_Mesh = filter.mesh;
		
		int vertexCount = m_Mesh.vertexCount;
			
		for (int i = 0; i < m_Meshes.Length; i++){
			if (m_Meshes[i].vertexCount != vertexCount){
				Debug.Log("Mesh "+i+" doesn't have the same number of vertices as the first mesh");
				m_AnimateAutomatically = false;
				return;
			}
		}
	}
	
	
	void Update () {

		float time = Time.time * 1000;
		_FaceMabatakiBefore(time);
		
		// Mode 3 is a restart request: it drops back to 0 and resets lives, rank, eat count and
		// texture, snapping the face to mesh 0.
		if ( gamePlayMode == 3 ) {
			gamePlayMode = 0;
			peaceFlag = false;
			damegeFlag = false;	
			damegeFlag2 = false;	
			damegeTime = 0;	
			mainRank = 0;
			zankiCount = 3;
			game_EatChikuwa.ChikuwaEatCount = 0;
			EndChikuwa.ChikuwaTexChangeFlag = false;
			
			renderer.material.mainTexture = DefaultTex;
			
			SNo = 0;
			ENo = 0;
			a.CrossFade ( "p1" );
			if (m_AnimateAutomatically) SetMorph(SNo, ENo, 1, 1);
		}
		//	
		if ( damegeFlag ) {
			// damegeFlag2 makes the life loss and the hurt clip happen once per hit. damegeFlag
			// stays set until recovery and blocks new hits.
			if ( damegeFlag2 == false ) {
				zankiCount--;
				if ( zankiCount <= 0 ) {
					zankiCount = 0;
					gamePlayMode = 2;
				}


					switch ( mainRank ) {
					case 0:
						a.CrossFade ( "p4" );
						break;
					
					case 1:
						a.CrossFade ( "pp4" );
						break;
					
					case 2:
						a.CrossFade ( "ppp4" );
						break;
					}
				damegeFlag2 = true;
			} else {
				// The hurt clip of any rank running past 4 seconds ends the hit; setting
				// damegeTime to 2 is what triggers the recovery just below.
				if ( a["p4"].time >= 4 || a["pp4"].time >= 4 || a["ppp4"].time >= 4 ) {
					switch ( mainRank ) {
					case 0:
						a.CrossFade ( "p1" );
						break;
					
					case 1:
						a.CrossFade ( "pp1" );
						break;
					
					case 2:
						a.CrossFade ( "ppp1" );
						break;
					}
					damegeTime = 2;
				}
			}
			
			if ( damegeTime >= 2 ) {
				damegeTime = 0;
				damegeFlag = false;	
				damegeFlag2 = false;	
				// Recovery restores the target saved when the hit began and requests morph 0,
				// which eases from that target to the resting face.
				ENo = damege_before_No;
				morpFlag = true;
				morpNo = 0;
			}
		} else {
			if ( a["p2"].time > 1 || a["pp2"].time > 1 || a["ppp2"].time > 1 ) {
				switch ( mainRank ) {
				case 0:
					a.CrossFade ( "p1" );
					break;
				
				case 1:
					a.CrossFade ( "pp1" );
					break;
				
				case 2:
					a.CrossFade ( "ppp1" );
					break;
				}
			}
		}
		
		if (m_AnimateAutomatically){
			
			// With m_OneLoopLength 0.1 and a 0.02 s frame, t gains 0.2 per frame, so one morph
			// lasts five frames.
			float delta = Time.deltaTime / m_OneLoopLength;

			//	セットする前に変数の設定
			if ( morpFlag ) {
				// Each request restarts t at 0 and moves the old target into SNo, so the blend
				// starts from the current face.
				morpFlag = false;
				m_AutomaticTime = 0;
				LimitTime = 1;
				
				if ( damegeFlag == false ) {
					// Morph 0 rests on mesh 0, or on mesh 1 once peaceFlag is set. Morph 1 goes to
					// mesh 1 and plays the rank's reaction clip, morphs 2 and 6 go to mesh 3, and
					// morph 3 goes to mesh 4; any other number keeps the current pair.
					switch ( morpNo ) {
					case 0:
						SNo = ENo;
						if ( peaceFlag == false ) {
							ENo = 0;
						} else {
							ENo = 1;
						}
						MoguMoguCount = 0;
						break;
	
					case 1:
						if ( damegeFlag == false ) {
							switch ( mainRank ) {
							case 0:
								a.CrossFade ( "p2" );
								break;
							
							case 1:
								a.CrossFade ( "pp2" );
								break;
							
							case 2:
								a.CrossFade ( "ppp2" );
								break;
							}
						}
						SNo = ENo;
						ENo = 1;
						break;

					case 2:
						SNo = ENo;
						ENo = 3;
						break;

					case 3:
						SNo = ENo;
						ENo = 4;
						break;
						
					case 6:
						SNo = ENo;
						ENo = 3;
						break;


	
					}
				} else {
					// While hurt, every request becomes a move to mesh 3, and the old target is
					// saved for recovery.
					SNo = ENo;
					damege_before_No = ENo;
					ENo = 3;
				}
			}
			
			if ( m_AutomaticTime < LimitTime ) {
				
				m_AutomaticTime += delta;
				
				if ( m_AutomaticTime >= LimitTime ) {
					m_AutomaticTime = LimitTime;
					
					// Finished morphs chain: 1 leads to 3, then 3 and 2 alternate, and each
					// finished 3 counts one chew; the sixth hands over to morph 0 instead of 2.
					if ( morpNo == 1 ) {
						morpFlag = true;
						morpNo = 3;
						
					} else if ( morpNo == 2 ) {
						morpFlag = true;
						morpNo = 3;
						
					} else if ( morpNo == 3 ) {
						morpFlag = true;
						morpNo = 2;
						
						MoguMoguCount++;
						
						if ( MoguMoguCount > 5 ) {
							
							MoguMoguCount = 0;
							morpNo = 0;
							
							if ( peaceFlag == false ) {
								// Ranks are checked only when chewing ends. 10 or more eaten sets
								// peaceFlag and rank 1, and 20 or more swaps to ChangeTex and rank
								// 2; both happen in one pass if the count already exceeds 19.
								if ( game_EatChikuwa.ChikuwaEatCount > 9 ) {
									peaceFlag = true;
									switch ( mainRank ) {
									case 0:
										a.CrossFade ( "p2" );
										break;
									
									case 1:
										a.CrossFade ( "pp2" );
										break;
									
									case 2:
										a.CrossFade ( "ppp2" );
										break;
									}
									mainRank = 1;
								}
							}
							if ( EndChikuwa.ChikuwaTexChangeFlag == false ) {
								if ( game_EatChikuwa.ChikuwaEatCount > 19 ) {
									EndChikuwa.ChikuwaTexChangeFlag = true;
									renderer.material.mainTexture = ChangeTex;
									mainRank = 2;
								}
							}
							
						}
					}
				}
			}
			//	ポリゴン変形
			if ( damegeFlag ) {
				// Being hurt shifts et up by 1, so with three or more eye meshes the pair becomes
				// meshes 1 and 2, and an EYE_Max near 1 pins the blend on mesh 2.
				SetMorph(SNo, ENo, m_AutomaticTime, 2 - EL_Frame );
			} else {
				SetMorph(SNo, ENo, m_AutomaticTime, 1 - EL_Frame );
			}
		}
		
		_FaceMabatakiAfter(time);
		
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Maps the blink timer to EL_Frame: diff_Time is the time left in the phase, so mode -1 rises
	/// and mode 1 falls over dwMabatakiSpeed ms. With speed 160 and 40 ms left, mode -1 gives 0.75
	/// and mode 1 gives 0.25.
	/// </summary>
	private void	_FaceMabatakiBefore( float nt )
	{
		float	diff_Time;
		if ( dwMabatakiTime < nt ) {
			diff_Time = 0;
		} else {
			diff_Time = dwMabatakiTime - nt;
		}
	
		float	mabatakiPer;
		float	s;
		float	fcl;
		switch ( MabatakiMode ) {
		default:
		case -1 :
			s = EyeOpenMax - EyeOpenMin;
			fcl = ( s * (1-diff_Time/dwMabatakiSpeed)) + EyeOpenMin;
			if ( fcl < EyeOpenMin ) {
				fcl = EyeOpenMin;	
			}
			if( fcl > EyeOpenMax ) {
				fcl = EyeOpenMax;	
			}
			mabatakiPer = fcl;
			break;
			
		case 0 :
			mabatakiPer = EyeOpenMax;
			break;
			
		case 1 :
			s = EyeOpenMax - EyeOpenMin;
			fcl = s - (s * (1-diff_Time/dwMabatakiSpeed)) + EyeOpenMin;
			if ( fcl < EyeOpenMin ) {
				fcl = EyeOpenMin;	
			}
			if( fcl > EyeOpenMax ) {
				fcl = EyeOpenMax;	
			}
			mabatakiPer = fcl;
			break;
		}
		
		if( bMabatakiFlags == 0 || bMabatakiFlags == 2 ) {	//		普通の時 または 次の表情になる時
			EL_Frame = mabatakiPer;
		}
	}
	/// <summary>
	/// Acts only after the phase end time has passed. Mode 0 stays open through 150–199 ms phases,
	/// counting MabatakiCnt down; at zero it enters mode 1, which closes over the phase just set.
	/// Mode 1 then holds closed for 1–3 frames before mode -1 reopens over a new phase.
	/// </summary>
	private void _FaceMabatakiAfter( float nt )
	{
		if ( dwMabatakiTime < nt ) {
			
			switch ( MabatakiMode ) {
			case -1 :
				//	open -> return	(start)
				dwMabatakiSpeed = 150+Random.Range(0,50);
				dwMabatakiTime = nt + dwMabatakiSpeed;
				MabatakiMode = 0;
				break;
				
			case 0 :
				//	nothing	-> close
				dwMabatakiSpeed = 150+Random.Range(0,50);
				dwMabatakiTime = nt + dwMabatakiSpeed;
				MabatakiCnt--;
				if ( MabatakiCnt <= 0 ) {
					MabatakiCnt = Random.Range(0,bMabatakiFrequency);
					MabatakiCnt2 = Random.Range(0, 3)+1;
					MabatakiMode = 1;
				}
				break;
				
			case 1 :
				//	cloased
				MabatakiCnt2--;
				if ( MabatakiCnt2 <= 0 ) {
					dwMabatakiSpeed = 150+Random.Range(0,50);
					dwMabatakiTime = nt + dwMabatakiSpeed;
					MabatakiCnt2 = Random.Range(0,3)+1;
					MabatakiMode = -1;
				}
				break;
			}
		}
	}

}
