using UnityEngine;

/// <summary>
/// The mouth and the eyes share one mesh. The mouth runs a state machine in morpNo (0 rest, 1 and
/// 4/5 open, 2 and 3 chewing), and the eyes blink on a timer. m_Meshes needs at least 6 entries,
/// because ENo reaches 5.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
/// <summary>
/// This script can morph one mesh smoothly between other meshes.
/// </summary>
public class MeshMorpher : MonoBehaviour
{
    public Texture ChangeTex = null;
    private bool type2Flag = false;
    private bool peaceFlag = false;
    public Animation a;
    public string animeS;

    //The meshes to morph between.
    public Mesh[] m_Meshes;
    public Mesh[] eye_Meshes;
    //How long it takes to interpolate from one source to the next.
    public float m_OneLoopLength = 0.1f;
    public float eye_OneLoopLength = 1.0f;
    private float EyeOpenMax = 1.0f;
    //whether to interpolate between the meshes continuously
    private bool m_AnimateAutomatically = true;

    //Mesh Change
    public static bool morpFlag = false;
    public static int morpNo = 0;

    //The mesh to modify.
    Mesh m_Mesh;
    Mesh eye_Mesh;


    public WrapMode m_WrapMode;
    public static float m_AutomaticTime = 0.0f;
    public static float EyeFloat = 0.0f;

    private float dwMabatakiTime = 0.0f;
    private float EyeOpenMin = 0.0f;
    private int bMabatakiFrequency  =30;
    private int MabatakiMode = 0;
    private float dwMabatakiSpeed;
    private int bMabatakiFlags  =0;
    private float EL_Frame  =0f;
    private int MabatakiCnt;
    private int MabatakiCnt2;
    private int SNo;
    private int ENo;

    private float EYE_Max;
    private int MoguMoguCount=0;
    private float LimitTime=1.0f;

    /// <summary>
    /// Updates the vertices in the mesh so they are morphed between the source meshes.
    /// </summary>
    /// <param name="srcIndex">the index of the source mesh.</param>
    /// <param name="dstIndex">the index of the destination mesh.</param>
    /// <param name="t">a value ranging from 0 to 1 representing the 
    /// interpolation between the source and destination meshes.</param>
	public void SetComplexMorph(int srcIndex, int dstIndex, float t,int esrcIndex,int edstIndex,float et)
	{
		var eyeFrom = eye_Meshes[esrcIndex].vertices;
		var eyeTo = eye_Meshes[edstIndex].vertices;
		var morphFrom = m_Meshes[srcIndex].vertices;
		var morphTo = m_Meshes[dstIndex].vertices;
				
        //Work out which vertices need to be morphed.
		var verts = new Vector3[m_Mesh.vertexCount];
        for (int i=0;i<verts.Length;i++){
			// Vertices above y 18.5 in the eye source take the eye blend, and all others take the
			// mouth blend. All four arrays are read up to m_Mesh.vertexCount, so eye_Meshes must
			// match that count too.
			if(eyeFrom[i].y>18.5f){
            	verts[i] = Vector3.Lerp(eyeFrom[i], eyeTo[i], et);
			}else{
            	verts[i] = Vector3.Lerp(morphFrom[i], morphTo[i], t);
			}
		}
        
        //Assign the vertices to the mesh.
        m_Mesh.vertices = verts;
	    //Update the bounds of the mesh. (Needed for correct rendering)
        m_Mesh.RecalculateBounds();
    }
	
	/// <summary>
	/// Calls the morphing function SetComplexMorph.
	/// </summary>
    public void SetMorph(int sno,int eno,float t,float et)
    {
		// et is 1 - EL_Frame, in 0..1. The clamp to Length-2 keeps esrcIndex + 1 valid, so with
		// two eye meshes esrcIndex is always 0.
		int esrcIndex = (int)et;
		esrcIndex = Mathf.Clamp(esrcIndex, 0, eye_Meshes.Length - 2);

		float et_Diff = et - esrcIndex;
		// EYE_Max is a floor on how far the eyes close. It eases towards its target at rate 10 per
		// second, so at 60 fps each frame covers a sixth of the gap. The targets rise as the mode
		// advances.
		if(morpNo==1 || morpNo==4 || morpNo==5){
			if(peaceFlag){
				EYE_Max=Mathf.Lerp(EYE_Max, 0.6f, Time.deltaTime *10);
			}else{
				EYE_Max=Mathf.Lerp(EYE_Max, 0.4f, Time.deltaTime *10);
			}
		}else{
		   	if(peaceFlag){
				if(EndChikuwa.ChikuwaTexChangeFlag){
					EYE_Max=Mathf.Lerp(EYE_Max, 0.5f, Time.deltaTime *10);
				}else{
					EYE_Max=Mathf.Lerp(EYE_Max, 0.3f, Time.deltaTime *10);
				}
			}else{
				EYE_Max=Mathf.Lerp(EYE_Max, 0.2f, Time.deltaTime *10);
			}
		}
		// Clamping from below holds the eyes partly shut. For example, et 0 with EYE_Max 0.4 gives
		// 0.4. The result is published in EyeFloat for EyeMorpher.
		et_Diff = Mathf.Clamp(et-esrcIndex, EYE_Max,1f);		
		EyeFloat = et_Diff;
		
        //Calculate its target.
		SetComplexMorph(sno, eno, t, esrcIndex, esrcIndex + 1, et_Diff);
    }
	
	/// <summary>
	/// The statics are reset here because static fields keep their values across scene loads.
	/// </summary>
	void Start()
	{
		a.Play(animeS);
		
		type2Flag = false;
		peaceFlag = false;
		EndChikuwa.ChikuwaTexChangeFlag = false;
		EndChikuwa.ChikuwaEatCount = 0;
		moveObject.chikuwaMode = 0;
		morpFlag = false;
		morpNo = 0;
		m_AutomaticTime = 0.0f;
	}

	/// <summary>
	/// Sets up the script to be able to morph.
	/// </summary>
    void Awake()
    {
        enabled = m_AnimateAutomatically;
        MeshFilter ourMesh = GetComponent(typeof(MeshFilter)) as MeshFilter;
	    //Check if the mesh has been setup correctly
		int i;
        for (i = 0; i < m_Meshes.Length; i++)
        {
            if (m_Meshes[i] == null)
            {
                Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
                m_AnimateAutomatically = false;
                return;
            }
        }
        if (m_Meshes.Length < 2)
        {
            Debug.Log("The mesh morpher needs at least 2 source meshes");
            m_AnimateAutomatically = false;
            return;
        }

        //Copy the first mesh to our own mesh. 
        //Notice the sharedMesh here - since we are changing a mesh that's shared 
        //between instances of this script we need to modify the sharedMesh otherwise it won't work
        //since we are getting our mesh from the meshfilter.
        ourMesh.sharedMesh = m_Meshes[0];
        m_Mesh = ourMesh.mesh;
        int vCount = m_Mesh.vertexCount;

        //Check if all meshes have the same number of vertices - otherwise we are wasting our time.
        for (int j = 0; j < m_Meshes.Length; j++)
        {
            if (m_Meshes[j].vertexCount != vCount)
            {
                Debug.Log("Mesh " + j + " doesn't have the same number of vertices as the first mesh");
                m_AnimateAutomatically = false;
                return;
            }
        }
    }

    void Update()
    {
		// Blink timing is in milliseconds, to match the 150 to 199 ms phase lengths set in
		// _FaceMabatakiAfter.
		float time = Time.time * 1000f;
        // Before sets EL_Frame for this frame's morph, and After schedules the next phase, so this
        // order must hold.
        _FaceMabatakiBefore(time);
        if (m_AnimateAutomatically)
        {
			
			// With m_OneLoopLength 0.1, one pose transition takes 0.1 s.
			float timediff=Time.deltaTime / m_OneLoopLength;
			
			if(morpFlag){
				morpFlag = false;
				
				m_AutomaticTime = 0.0f;
				LimitTime=1.0f;
				//normal orther
				switch(morpNo){
				// SNo takes the previous ENo, so each transition starts from the pose last
				// reached.
				case 0:
					SNo=ENo;
					if(peaceFlag){
						ENo=1;
					}else if(type2Flag){
						ENo=2;
					}else{
						ENo=0;				
					}
					MoguMoguCount=0;
					break;
				case 1:
					SNo=ENo;
					if(EndChikuwa.ChikuwaEatCount>19){
						ENo=5;
					}else{
						ENo=1;
					}
					break;
				case 2:
					SNo=ENo;
					ENo=3;
					break;
				case 3:
					SNo=ENo;
					ENo=4;
					break;
				}
			}
			
			if (m_AutomaticTime < LimitTime)
			{
				m_AutomaticTime += timediff;
				if (m_AutomaticTime >= LimitTime)
				{
					m_AutomaticTime = LimitTime;			
					
					// States 2 and 3 swap at the end of each transition, and each 3 to 2 swap
					// counts one chew. On the 6th chew the mouth goes back to rest. Past 9, 19 and
					// 29 bites it switches animation or texture, and each switch happens once
					// because of its flag.
					if(morpNo==2){
						morpFlag = true;
						morpNo = 3;
					}else if(morpNo==3){
						morpFlag = true;
						morpNo = 2;
						MoguMoguCount++;
						if(MoguMoguCount>5){
							MoguMoguCount=0;
							morpNo = 0;
							if(!type2Flag && EndChikuwa.ChikuwaEatCount>9){
								type2Flag = true;
								a.CrossFade("pp1");
								moveObject.chikuwaMode = 1;
							}
							if(!peaceFlag && EndChikuwa.ChikuwaEatCount>19){
								peaceFlag = true;
								a.CrossFade("ppp1");
								moveObject.chikuwaMode = 2;
							}
							if(!EndChikuwa.ChikuwaTexChangeFlag && EndChikuwa.ChikuwaEatCount>29){
								EndChikuwa.ChikuwaTexChangeFlag = true;
								renderer.material.mainTexture = ChangeTex;
							}
						}
					}
				}
            }
			
            // The eye weight is inverted: fully open (EL_Frame 1) gives et 0, which is eye mesh 0.
            SetMorph(SNo,ENo,m_AutomaticTime,1-EL_Frame);
        }
        _FaceMabatakiAfter(time);
    }
	
    private void _FaceMabatakiBefore(float nt)
    {
		float diff_Time;
		// diff_Time is the time left in the current phase, in ms, and 0 once the phase has passed.
		if(dwMabatakiTime<nt){
			diff_Time=0;
		}else{
			diff_Time = dwMabatakiTime - nt;
		}

        float mabatakiPer;
        switch (MabatakiMode)
        {
            case 0:
            mabatakiPer = EyeOpenMax;
            break;
            case 1:
            float d = EyeOpenMax - EyeOpenMin;
            // This reduces to d * left / speed + min, so the eyes close as the timer runs out. For
            // example, 90 ms left of 180 gives 0.5. Mode -1 is the mirror image and reopens them.
            float m = d - d * (1 - (diff_Time / dwMabatakiSpeed)) + EyeOpenMin;
            if (m < EyeOpenMin)
            {
                m = EyeOpenMin;
            }
            else if (m > EyeOpenMax)
            {
                m = EyeOpenMax;
            }
            mabatakiPer = m;
            break;
            case -1:
            default:
            float d2 = EyeOpenMax - EyeOpenMin;
            float m2 = d2 * (1 - (diff_Time / dwMabatakiSpeed)) + EyeOpenMin;
            if (m2 < EyeOpenMin)
            {
                m2 = EyeOpenMin;
            }
            else if (m2 > EyeOpenMax)
            {
                m2 = EyeOpenMax;
            }
            mabatakiPer = m2;
            break;
        }
        if (bMabatakiFlags==0 || bMabatakiFlags==2)
        {
            EL_Frame = mabatakiPer;
        }
    }

    private void _FaceMabatakiAfter(float nt)
    {
        if (dwMabatakiTime < nt)
        {
            switch (MabatakiMode)
            {
                case 0:
                // Open phase. Each expiry counts MabatakiCnt down, and at 0 a blink starts.
                // Rerolling 0..29 intervals makes the gap between blinks vary up to roughly 6 s.
                // While closed, mode 1 holds for 1 to 3 expiries.
                dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                dwMabatakiTime = nt + dwMabatakiSpeed;
                MabatakiCnt--;
                if (MabatakiCnt <= 0)
                {
                    MabatakiCnt = UnityEngine.Random.Range(0, bMabatakiFrequency);
                    MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                    MabatakiMode = 1;
                }
                break;
                case 1:
                    MabatakiCnt2--;
                    if (MabatakiCnt2 <= 0)
                    {
                        dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                        dwMabatakiTime = nt + dwMabatakiSpeed;
                        MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                        MabatakiMode = -1;
                    }
                    break;
                case -1:
                    dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                    dwMabatakiTime = nt + dwMabatakiSpeed;
                    MabatakiMode = 0;
                    break;
            }
        }
    }
}
