/*
 * Morphs the attached mesh each frame between pairs of face meshes, taking vertices above a height
 * threshold from blink meshes instead, and now and then crossfades between two animation clips.
 * Other scripts ask for an expression by setting the static morpFlag and morpNo. Update then
 * restarts a 0-to-1 blend from the previous target face to a new one, and the chewing states 2 and
 * 3 hand over to each other before returning to state 0. A millisecond blink timer is read by
 * _FaceMabatakiBefore to set eye openness for SetMorph, then advanced by _FaceMabatakiAfter.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]


public class view_MeshMorpher : MonoBehaviour {
	
	//====tex=======
	public Texture ChangeTex;
	
	//====anime=======
	public Animation a;
	public string animeS;
	public string animeS2;
	public int animeNo;
	public bool animeFlag = false;
	public float animeTime;
	
	//====Morph========
	public float m_OneLoopLength = 0.1f;
	public float eye_OneLoopLength = 1.0f;

	private bool m_AnimateAutomatically = true;
	public Mesh[] m_Meshes;
	public Mesh[] eye_Meshes;
	
	public WrapMode m_WrapMode;

	private Mesh m_Mesh;
	private Mesh eye_Mesh;
	
	/// <summary>
	/// These statics are shared by every instance, so setting morpFlag from another script restarts
	/// the blend on all of them.
	/// </summary>
	public static bool morpFlag =false;
	public static int morpNo;
	public static float m_AutomaticTime;
	public static float EyeFloat;
	//==========


	//　まばたきの終了時間を管理する変数
	private float	dwMabatakiTime;
	//　開眼時の最小開き具合
	private float	EyeOpenMin;
	//　開眼時の最大開き具合
	private float	EyeOpenMax = 1.0f;
	private int		MabatakiMode;
	private float	dwMabatakiSpeed;
	private int		bMabatakiFrequency = 30;
	private int		bMabatakiFlags;
	private float	EL_Frame;
	private int		MabatakiCnt;
	private int		MabatakiCnt2;
	private float   LimitTime = 1.0f;
	private int     SNo;
	private int     ENo;
	private float   EYE_Max;
	private int 	MoguMoguCount;
	private bool  	peaceFlag;
	
	//---------------------------------------
	//  顔１つ分のポリゴンをブレンドさせます。
	//---------------------------------------
	public void SetComplexMorph(int srcIndex, int dstIndex, float t, int esrcIndex, int edstIndex, float et) 
	{
		// Each eye mesh needs at least as many vertices as m_Mesh; Awake only checks the face
		// meshes.
		Vector3[] esrcVertices = eye_Meshes[esrcIndex].vertices;
		Vector3[] edstVertices = eye_Meshes[edstIndex].vertices;
		Vector3[] srcVertices = m_Meshes[srcIndex].vertices;
		Vector3[] dstVertices = m_Meshes[dstIndex].vertices;
		Vector3[] newVertices = new Vector3[m_Mesh.vertexCount];

		for (int i = 0; i < newVertices.Length; i++) {
			// The test uses the eye source mesh, so which vertices count as eye region can change
			// as esrcIndex changes.
			if(esrcVertices[i].y > 18.5f){
				newVertices[i] = Vector3.Lerp(esrcVertices[i],edstVertices[i],et);}
			else
				newVertices[i] = Vector3.Lerp(srcVertices[i],dstVertices[i],t);
		}
		
		m_Mesh.vertices = newVertices;
		m_Mesh.RecalculateBounds();
		
	}
	
	//---------------------------------------
	//  他のスクリプトからアクセスする時はこちら
	//---------------------------------------
	public void SetMorph(int sno, int eno, float t, float et) 
	{	
		int esrcIndex;
		float et_Diff;
		// The integer part of et picks the eye mesh pair, clamped so esrcIndex+1 stays in range.
		// With 3 eye meshes and et 1.4, the pair is 1 and 2.
		esrcIndex = (int) et;
		esrcIndex = Mathf.Clamp(esrcIndex, 0, eye_Meshes.Length - 2);
		et_Diff =et - esrcIndex;
		
		// EYE_Max eases toward eye_OneLoopLength, and the eye blend then never drops below it.
		// With EL_Frame 1 (open), et is 0, so et_Diff becomes EYE_Max rather than 0.
		EYE_Max =Mathf.Lerp(EYE_Max,eye_OneLoopLength,Time.deltaTime * 10f);
		et_Diff =Mathf.Clamp((et- esrcIndex),EYE_Max,1.0f);
		EyeFloat = et_Diff;

		SetComplexMorph(sno, eno, t, esrcIndex,esrcIndex+1,et_Diff);
	}

	// Use this for initialization
	void Start () 
	{
		a.Play(animeS);
		peaceFlag = false;
	}
	
	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		
		// This runs before the checks, so Update still runs after a failed check and only skips
		// the morph block.
		enabled = m_AnimateAutomatically;
			
				//  MeshFilterコンポーネントを探して、参照させます。
				MeshFilter meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;

		for (int i = 0; i < m_Meshes.Length; i++) {
			if (m_Meshes[i] == null) {
				Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
				
				m_AnimateAutomatically = false;
				return;
			}
		}

		if (m_Meshes.Length < 2) {
			Debug.Log("The mesh morpher needs at least 2 source meshes");
			m_AnimateAutomatically = false;
			return;
		}
		
		//  さいしょのメッシュをベースにする。
		meshFilter.sharedMesh = m_Meshes[0];
		// Reading .mesh gives this object its own copy, so writing vertices leaves the m_Meshes[0]
		// asset unchanged.
		m_Mesh = meshFilter.mesh;
		int vertexCount = m_Mesh.vertexCount;
		
		//  すべてのメッシュが、ベースと同じ数の頂点をもつことを保証しないと、
		//  モーフィングの時にエラーが生じます。
		for (int i = 0 ; i < m_Meshes.Length ; i++) {
			if (m_Meshes[i].vertexCount != vertexCount) {
			
				Debug.Log("Mesh " + i + " doesn't have the same number of vertices as the first mesh");
				
				m_AnimateAutomatically = false;
				return;
			}
		}
	}

	
	// Update is called once per frame
	void Update () 
	{
	
			if(animeFlag){
				// This is checked once every 0.1 s, each time with a 1-in-100 chance of swapping
				// clips.
				if(Random.Range(0,100) == 0){
					if(animeNo == 0){
						animeNo = 1;
						a.CrossFade(animeS2);
					}else{
						animeNo = 0;
						a.CrossFade(animeS);
					}
				}
				animeFlag = false;
			}else{
				animeTime += Time.deltaTime;
				if(animeTime > 0.1F){
					animeTime = 0F;
					animeFlag = true;
				}
			}
		
		//============= Eye! Mega drive! ==================
		float nt = Time.time * 1000;
		
		//  顔のまばたきに関する処理
		_FaceMabatakiBefore(nt);
		
		//==========================================
		//  メッシュィを変更
		//==========================================
		if ( m_AnimateAutomatically ) {
			
			// timediff is this frame's share of one loop. For example, deltaTime 0.016 / 0.1 gives 0.16.
			float timediff = (Time.deltaTime / m_OneLoopLength);
			if(morpFlag){
				morpFlag = false;
				m_AutomaticTime = 0;
				LimitTime = 1.0f;
				switch(morpNo){
					case 0://nomal
						// The new blend starts from the last target, so the face moves on from
						// where the previous expression ended.
						SNo = ENo;
						if(!peaceFlag)
							ENo = 0;
						else
							ENo = 1; 
						MoguMoguCount = 0;
						break;
					case 1://chiku
						SNo = ENo;
						if(EatChikuwa.ChikuwaEatCount > 2)
							ENo =5;
						else
							ENo =1;
						break;
					case 2://mogumogu2
						SNo = ENo;
						ENo = 3;
						break;
					case 3://mogu1
						SNo = ENo;
						ENo =4;
						break;
				}
			}
			
				// LimitTime is 1, so a blend lasts m_OneLoopLength seconds. At 0.1 that is about
				// six frames at 60 fps.
				if ( m_AutomaticTime < LimitTime ) {	
					m_AutomaticTime += timediff;
					if ( m_AutomaticTime >= LimitTime ) {
						m_AutomaticTime = LimitTime;
						// States 2 and 3 trigger each other, so chewing repeats until
						// MoguMoguCount passes 5, then returns to state 0.
						if(morpNo == 2){
							morpFlag = true;
							morpNo = 3;
						}else if(morpNo == 3){
							morpFlag = true;
							morpNo = 2;
							MoguMoguCount++;
							if(MoguMoguCount>5){
								MoguMoguCount = 0;
								morpNo = 0;
								if(!peaceFlag && EatChikuwa.ChikuwaEatCount > 1){
									peaceFlag = true;
									a.CrossFade("p2");
								}
							}
						}
					}
				}
				
				//  モーフィング
				SetMorph(SNo, ENo, m_AutomaticTime,1-EL_Frame);
			}
		
		
		//  顔のまばたきに関する処理
		_FaceMabatakiAfter(nt);
	}
	
	// まばたきに関する処理。
	private void _FaceMabatakiBefore(float	nt)
	{
		float				diff_Time;
		float				mabatakiPer;
	
		//  モードによって、目の開き具合を変更させます
		if ( dwMabatakiTime < nt ) {
				// diff_Time is the milliseconds left until the blink deadline, held at 0 once it
				// has passed.
				diff_Time	= 0;
		}else{
				diff_Time	= dwMabatakiTime - nt;
		}
		
		switch ( MabatakiMode ) {
			//  開眼保持
		case 0:
			mabatakiPer = EyeOpenMax;			// まぶたの開き
		break;
			//  閉眼
		case 1:
			// アクセラ＋リニア
		mabatakiPer =((EyeOpenMax - EyeOpenMin) - ((EyeOpenMax - EyeOpenMin) * (1.0f - diff_Time/dwMabatakiSpeed))) + EyeOpenMin;
			// Closing runs from EyeOpenMax at diff_Time = dwMabatakiSpeed down to EyeOpenMin at 0.
			// With min 0, max 1, speed 160 and 40 ms left, openness is 0.25.
			if(mabatakiPer < EyeOpenMin) {
				mabatakiPer	= EyeOpenMin;
			} else if(mabatakiPer > EyeOpenMax) {
				mabatakiPer = EyeOpenMax;
			}
		break;
			//  開眼
		default:
			// アクセラ＋リニア
		mabatakiPer = (EyeOpenMax - EyeOpenMin) * (1.0f - diff_Time/dwMabatakiSpeed) + EyeOpenMin;
			// Opening mirrors closing. With the same numbers, 40 ms left gives 0.75.
			if(mabatakiPer < EyeOpenMin) {
				mabatakiPer	= EyeOpenMin;
			} else if(mabatakiPer > EyeOpenMax) {
				mabatakiPer = EyeOpenMax;
			}
		break;
		}
		
		// Only flags 0 and 2 let the computed openness reach EL_Frame.
		if(bMabatakiFlags == 0 || bMabatakiFlags == 2) {
			EL_Frame =mabatakiPer;
		}
	}
	
	private void _FaceMabatakiAfter(float	nt)
	{
		// まばたきフラグ設定
		if(dwMabatakiTime < nt) {
			switch ( MabatakiMode ) {
				case 0:
					// Random.Range with ints excludes its maximum, so each interval is 150 to 199
					// ms.
					dwMabatakiSpeed = 150 + Random.Range(0,50);
					dwMabatakiTime = nt + dwMabatakiSpeed;	//ノーマルmotion
					MabatakiCnt--;
				
					// The eye stays open for MabatakiCnt intervals before a blink starts. The
					// deadline just set becomes the closing duration.
					if(MabatakiCnt <= 0) {
						MabatakiCnt = Random.Range(0,bMabatakiFrequency);
						MabatakiCnt2 = Random.Range(0,3)+1;
						MabatakiMode = 1;
				}
					
				break;
				case 1:
					MabatakiCnt2--;
				
					// No new deadline is set while MabatakiCnt2 is above 0. The eye therefore
					// stays shut, diff_Time 0, for that many further frames.
					if(MabatakiCnt2 <= 0) {
						dwMabatakiSpeed = 150 + Random.Range(0,50);
						dwMabatakiTime = nt + dwMabatakiSpeed;	//ノーマルmotion
						MabatakiCnt2 = Random.Range(0,3)+1;
						MabatakiMode	= -1;
					}
				break;
				// After the opening interval ends, the eye goes back to the held-open state 0.
				case -1:
					dwMabatakiSpeed = 150 + Random.Range(0,50);
					dwMabatakiTime = nt + dwMabatakiSpeed;	//ノーマルmotion
					MabatakiMode	= 0;
				break;
			}
		}
	}
}
