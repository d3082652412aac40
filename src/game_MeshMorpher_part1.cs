/*
 * Drives a morphing face mesh: each frame, Update advances an eye open/close cycle and a
 * mouth-transition timer, then writes blended vertices into the instance mesh. The mouth blend
 * runs from mesh SNo to ENo in m_Meshes as m_AutomaticTime goes from 0 to LimitTime. The eye blend
 * picks a pair in eye_Meshes from EL_Frame, which the Mabataki methods compute, and
 * SetComplexMorph chooses per vertex which of the two blends to use. A mouth change starts when
 * the static morpFlag is set together with a morpNo, and a full reset starts when initFlag is set.
 * In turn, the class writes stage counters and flags on game_EndChikuwa_part1 and
 * game_moveObject_part1.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class game_MeshMorpher_part1 : MonoBehaviour
{
    /// <summary>
    /// ChangeTex replaces the material texture once ChikuwaEatCount passes 20 at the end of a 2/3
    /// morph sequence; DefaultTex is put back on an initFlag reset.
    /// </summary>
    public Texture ChangeTex;
    public Texture DefaultTex;

    public Animation a;
    public string animeS;

    /// <summary>
    /// Blends two pairs of keyframes into m_Mesh. Vertices whose y in eye mesh esrcIndex is above
    /// 18.5 take the eye blend at et, and all others take the m_Meshes blend at t; Vector3.Lerp
    /// clamps both fractions to 0..1. Every mesh indexed here must have at least m_Mesh.vertexCount
    /// vertices, since i runs over that count.
    /// </summary>
    public void SetComplexMorph(int srcIndex, int dstIndex, float t, int esrcIndex, int edstIndex, float et)
    {
        Vector3[] esrcVertices = this.eye_Meshes[esrcIndex].vertices;
        Vector3[] edstVertices = this.eye_Meshes[edstIndex].vertices;

        Vector3[] srcVertices = this.m_Meshes[srcIndex].vertices;
        Vector3[] dstVertices = this.m_Meshes[dstIndex].vertices;

        Vector3[] newVertices = new Vector3[this.m_Mesh.vertexCount];

        for (int i = 0; i < newVertices.Length; i++)
        {
            // The test reads the eye source mesh rather than m_Mesh, so the set of vertices in the
            // eye region is fixed by the eye keyframes and does not shift as the mouth morphs.
            if (esrcVertices[i].y > 18.5)
            {
                newVertices[i] = Vector3.Lerp(esrcVertices[i], edstVertices[i], et);

            }
            else
            {
                newVertices[i] = Vector3.Lerp(srcVertices[i], dstVertices[i], t);
            }
        }

        m_Mesh.vertices = newVertices;
        // Bounds are recalculated after the vertices change so that culling uses the new shape.
        this.m_Mesh.RecalculateBounds();
    }

    /// <summary>
    /// The integer part of et picks the eye keyframe pair. Clamping to Length - 2 keeps esrcIndex +
    /// 1 in range, so eye_Meshes needs at least two entries.
    /// </summary>
    public void SetMorph(int sno, int eno, float t, float et)
    {
        int esrcIndex = (int)et;
        esrcIndex = Mathf.Clamp(esrcIndex, 0, eye_Meshes.Length - 2);

        float et_Diff = et - esrcIndex;

        // EYE_Max eases toward a target chosen by morpNo and the stage flags: 0.6 or 0.4 for
        // morpNo 1, 4 or 5, depending on peaceFlag; otherwise 0.5 or 0.3 with peaceFlag, depending
        // on ChikuwaTexChangeFlag, and 0.2 without it. With a deltaTime of 0.02 it covers 20% of
        // the gap, for example moving from 0.2 toward 0.6 reaches 0.28.
        if (morpNo == 1 || morpNo == 4 || morpNo == 5)
        {
            if(peaceFlag)
            {
                EYE_Max = Mathf.Lerp(EYE_Max, 0.6f, Time.deltaTime * 10.0f);
            }
            else
            {
                EYE_Max = Mathf.Lerp(EYE_Max, 0.4f, Time.deltaTime * 10.0f);
            }
        }
        else
        {
            if (peaceFlag)
            {
                if (game_EndChikuwa_part1.ChikuwaTexChangeFlag)
                {
                    EYE_Max = Mathf.Lerp(EYE_Max, 0.5f, Time.deltaTime * 10.0f);
                }
                else
                {
                    EYE_Max = Mathf.Lerp(EYE_Max, 0.3f, Time.deltaTime * 10.0f);
                }
            }
            else
            {
                EYE_Max = Mathf.Lerp(EYE_Max, 0.2f, Time.deltaTime * 10.0f);
            }
        }

        // EYE_Max is a floor on the eye fraction: with et 0 and EYE_Max 0.2, the blend is still
        // 20% of the way toward esrcIndex + 1. With two eye meshes and et 1, esrcIndex clamps to 0
        // and the fraction is 1.
        et_Diff = Mathf.Clamp(et - esrcIndex, EYE_Max, 1.0f);

        EyeFloat = et_Diff;
        this.SetComplexMorph(sno, eno, t, esrcIndex, esrcIndex + 1, et_Diff);
    }

    /// <summary>
    /// Update advances m_AutomaticTime by deltaTime / m_OneLoopLength, so at 0.1 a transition to
    /// LimitTime 1 takes 0.1 s.
    /// </summary>
    public float m_OneLoopLength = 0.1f;
    public float eye_OneLoopLength = 1.0f;
    public Mesh[] m_Meshes;
    public Mesh[] eye_Meshes;
    /// <summary>
    /// The per-instance mesh taken from meshFilter.mesh, whose vertices are overwritten every
    /// frame.
    /// </summary>
    private Mesh m_Mesh;
    private Mesh eye_Mesh;

    /// <summary>
    /// Stays true unless Awake rejects m_Meshes; in that case Update still runs the eye timing but
    /// skips morphing.
    /// </summary>
    private bool m_AnimateAutomatically = true;
    public WrapMode m_WrapMode;


    /// <summary>
    /// Shared by all instances: setting morpFlag with a morpNo from 0 to 3 makes the next Update
    /// choose a new target mesh and restart m_AutomaticTime at 0.
    /// </summary>
    public static bool morpFlag = false;
    public static int morpNo = 0;
    public static float m_AutomaticTime = 0.0f;

    public static float EyeFloat = 0.0f;
    /// <summary>
    /// dwMabatakiTime is the time, in milliseconds of Time.time, at which the current eye phase
    /// ends; dwMabatakiSpeed is that phase's length in milliseconds.
    /// </summary>
    private float dwMabatakiTime;                   //まばたき時間
    private float EyeOpenMin;                        //目を開く割合の最小値を設定
    private float EyeOpenMax = 1.0f;               //目を開く割合の最大値を設定
    private int MabatakiMode;//各モード(アニメの種類)
    private float dwMabatakiSpeed;                   //まばたき速度
    /// <summary>
    /// Exclusive upper bound for the random count of open phases before the next close, so 30 gives
    /// 0 to 29.
    /// </summary>
    private int bMabatakiFrequency = 30;   //デフォルトさんばたき間隔(ランダム値)
    private int bMabatakiFlags;

    /// <summary>
    /// Ranges from EyeOpenMin to EyeOpenMax; Update passes 1 - EL_Frame as et, so fully open gives
    /// et 0.
    /// </summary>
    private float EL_Frame = 0.0f;                       //目の開き具合

    private int MabatakiCnt = 10;
    private int MabatakiCnt2;

    private int SNo = 0; //ソースのメッシュ
    private int ENo = 0; //ターゲットのメッシュ
   
    private float LimitTime = 1.0f; //モーフィングが変わる時間

    private float EYE_Max = 0.0f; //目の最大数
    private int MoguMoguCount = 0;

    private bool type2Flag; //ちくわ形態の切替の確認用
    private bool peaceFlag; //あいうえお用のちくわ形態確認

    public static bool initFlag = false; //初期化確認用


    /// <summary>
    /// Plays the clip named animeS and clears the static stage state shared with
    /// game_EndChikuwa_part1 and game_moveObject_part1, so play begins at stage 0.
    /// </summary>
    void Start()
    {
        MabatakiCnt = 10;
        a.Play(animeS);

        type2Flag = false;
        peaceFlag = false;
        game_EndChikuwa_part1.ChikuwaTexChangeFlag = false;

        game_EndChikuwa_part1.ChikuwaEatCount = 0;
        game_moveObject_part1.chikuwaMode = 0;
        initFlag = false;
    }


    private void Awake()
    {
        // enabled is taken from the flag before validation, so a rejection below only clears the
        // flag and the component stays enabled.
        this.enabled = this.m_AnimateAutomatically;
        MeshFilter meshFilter = this.GetComponent(typeof(MeshFilter)) as MeshFilter;

        int i = 0;
        // Any null entry stops setup; the length check comes after, so a single valid mesh also
        // stops it.
        while (i < this.m_Meshes.Length)
        {
            if (this.m_Meshes[i] == null)
            {
                Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
                this.m_AnimateAutomatically = false;
                return;
            }
            i++;
        }

        if (this.m_Meshes.Length < 2)
        {
            Debug.Log("The mesh morpher needs at least 2 source meshes");
            this.m_AnimateAutomatically = false;
            return;
        }

        meshFilter.sharedMesh = this.m_Meshes[0];
        // Reading meshFilter.mesh after assigning sharedMesh yields an instance of m_Meshes[0], so
        // the vertex writes never alter the mesh asset itself.
        this.m_Mesh = meshFilter.mesh;

        int vertexCount = this.m_Mesh.vertexCount;
        // Every keyframe must match this count because SetComplexMorph reads all of them at the
        // same vertex index.
        for (int j = 0; j < this.m_Meshes.Length; j++)
        {
            if (this.m_Meshes[j].vertexCount != vertexCount)
            {
                Debug.Log("Mesh " + j + " doesn't have the same number of vertices as the first mesh");
                this.m_AnimateAutomatically = false;
                return;
            }
        }
    }

    void Update()
    {
        // Both eye methods work in milliseconds: Before computes this frame's openness, and After,
        // which runs last, starts the next phase once the current one has ended.
        float time = Time.time * 1000.0f;
        _FaceMabatakiBefore(time);

        if (this.m_AnimateAutomatically)
        {
            float timediff = Time.deltaTime / this.m_OneLoopLength;

            // An initFlag request rolls everything back to stage 0: counters, flags, texture and
            // the clip p1.
            if (initFlag)
            {
                initFlag = false;
                game_EndChikuwa_part1.ChikuwaEatCount = 0;
                game_moveObject_part1.chikuwaMode = 0;
                game_EndChikuwa_part1.ChikuwaTexChangeFlag = false;
                this.renderer.material.mainTexture = DefaultTex;
                type2Flag = false;
                peaceFlag = false;
                a.CrossFade("p1");
            }


            // SNo takes the previous ENo, so each new transition starts from the shape the last
            // one reached.
            if (morpFlag)
            {
                morpFlag = false;
                m_AutomaticTime = 0.0f;
                LimitTime = 1.0f;
                switch (morpNo)
                {
                    // Case 0 goes to the rest shape for the current stage; peaceFlag is tested
                    // first because both flags are true once the count passes 13.
                    case 0:
                        SNo = ENo;
                        if (peaceFlag == true) ENo = 1;
                        else if (type2Flag == true) ENo = 2;
                        else ENo = 0;

                        MoguMoguCount = 0;
                        break;

                    // Targets mesh 5 once ChikuwaEatCount exceeds 13, and mesh 1 otherwise.
                    case 1:
                        SNo = ENo;

                        if (game_EndChikuwa_part1.ChikuwaEatCount > 13)
                        {
                            ENo = 5;
                        }
                        else
                        {
                            ENo = 1;
                        }
                        
                        break;

                    case 2:
                        SNo = ENo;
                        ENo = 3;
                        break;

                    case 3:
                        SNo = ENo;
                        ENo = 4;
                        break;
                }
            }

            // m_AutomaticTime advances only while below LimitTime and then holds there, so the
            // target shape stays until the next morpFlag.
            if (m_AutomaticTime < LimitTime)
            {
                m_AutomaticTime += timediff;
                if (m_AutomaticTime >= LimitTime) //ここまで
                {
                    // end of file, clamp to last keyframe
                    m_AutomaticTime = LimitTime;

                    // Morph numbers 2 and 3 queue each other, alternating between meshes 3 and 4;
                    // each finished 3 adds one to MoguMoguCount.
                    if (morpNo == 2)
                    {
                        morpFlag = true;
                        morpNo = 3;
                    }
                    else if (morpNo == 3)
                    {
                        morpFlag = true;
                        morpNo = 2;
                        MoguMoguCount++;
                        // After the sixth completed 3, the count passes 5, and morpNo 0 with
                        // morpFlag still set sends the next frame back to rest.
                        if (MoguMoguCount > 5)
                        {
                            MoguMoguCount = 0;
                            morpNo = 0;
                            // Stage changes are checked only here, at the end of a 2/3 sequence,
                            // and each happens once: ChikuwaEatCount above 5 gives stage 1, above
                            // 13 stage 2, and above 20 the texture swap. Since morpNo 0 is already
                            // queued, case 0 then picks the new rest mesh.
                            if(type2Flag == false && game_EndChikuwa_part1.ChikuwaEatCount > 5)
                            {
                                type2Flag = true;
                                a.CrossFade("pp1");
                                game_moveObject_part1.chikuwaMode = 1;
                            }
                            if(peaceFlag == false && game_EndChikuwa_part1.ChikuwaEatCount > 13)
                            {
                                peaceFlag = true;
                                a.CrossFade("ppp1");
                                game_moveObject_part1.chikuwaMode = 2;
                            }

                            if (game_EndChikuwa_part1.ChikuwaTexChangeFlag == false && game_EndChikuwa_part1.ChikuwaEatCount > 20)
                            {
                                game_EndChikuwa_part1.ChikuwaTexChangeFlag = true;
                                this.renderer.material.mainTexture = ChangeTex;
                            }

                        }
                    }
                }
            }

            // Runs every frame even with no transition active, rewriting all vertices from the
            // current mouth and eye fractions.
            this.SetMorph(SNo, ENo, m_AutomaticTime, 1.0f - EL_Frame);


        }

        _FaceMabatakiAfter(time);
    }

    /// <summary>
    /// diff_Time is the time left in the current phase, or 0 once it has expired.
    /// </summary>
    private void _FaceMabatakiBefore(float nt)
    {
        float diff_Time;

        if (dwMabatakiTime < nt)
        {
            diff_Time = 0.0f;
        }
        else
        {
            diff_Time = dwMabatakiTime - nt;
        }

        float mabatakiPer;
        // Mode 0 holds the eye at EyeOpenMax.
        switch (MabatakiMode)
        {
            case 0: //カウンタを減らして目を開けるモード
                {
                    mabatakiPer = EyeOpenMax;
                }
                break;
            // Closing: diff_Time / speed falls from 1 to 0, so openness goes from EyeOpenMax down to
            // EyeOpenMin.
            case 1:
                {
                    float vt = EyeOpenMax - EyeOpenMin;
                    float v = vt - (vt * (1.0f - (diff_Time / dwMabatakiSpeed))) + EyeOpenMin;

                    if (v < EyeOpenMin)
                    {
                        v = EyeOpenMin;
                    }
                    else if (v > EyeOpenMax)
                    {
                        v = EyeOpenMax;
                    }
                    mabatakiPer = v;
                }
                break;
            case -1:
            // Opening, used by mode -1: the same fraction rises from 0 to 1, so openness climbs
            // from EyeOpenMin to EyeOpenMax. Example: with min 0, max 1, speed 180 ms and 60 ms
            // left, 1 - 60/180 ≈ 0.67.
            default:
                {
                    float vt = EyeOpenMax - EyeOpenMin;
                    float v = (vt * (1.0f - (diff_Time / dwMabatakiSpeed))) + EyeOpenMin;

                    if (v < EyeOpenMin)
                    {
                        v = EyeOpenMin;
                    }
                    else if (v > EyeOpenMax)
                    {
                        v = EyeOpenMax;
                    }
                    mabatakiPer = v;
                }
                break;
        }

        // EL_Frame is written only when bMabatakiFlags is 0 or 2; otherwise it keeps its last
        // value.
        if ((bMabatakiFlags == 0) || (bMabatakiFlags == 2))
        {
            EL_Frame = mabatakiPer;
        }
    }

    /// <summary>
    /// Acts only once the current phase has expired, moving the cycle from open (0) to closing (1)
    /// to opening (-1) and back to open.
    /// </summary>
    private void _FaceMabatakiAfter(float nt)
    {
        if (dwMabatakiTime < nt)
        {
            switch (MabatakiMode)
            {
                case 0://開く
                    {
                        // Each open phase lasts 150 to 199 ms, because the int Random.Range
                        // excludes 50. MabatakiCnt counts these phases down, so the eye stays open
                        // for that many phases before a close starts.
                        dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                        dwMabatakiTime = nt + dwMabatakiSpeed;
                        MabatakiCnt--;
                        if (MabatakiCnt <= 0)
                        {
                            MabatakiCnt = UnityEngine.Random.Range(0, bMabatakiFrequency);
                            MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                            MabatakiMode = 1;
                        }
                    }
                    break;
                case 1://はじめて閉じる
                    {
                        // No new phase is set here, so once the closing phase ends this branch
                        // runs every frame. It holds the eye at EyeOpenMin for MabatakiCnt2 frames
                        // (1 to 3) before opening begins.
                        MabatakiCnt2--;
                        if (MabatakiCnt2 <= 0)
                        {
                            dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                            dwMabatakiTime = nt + dwMabatakiSpeed;
                            MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                            MabatakiMode = -1;
                        }

                    }
                    break;
                // Opening ends by returning to mode 0 with a fresh open phase.
                case -1: //開く
                default:
                    {
                        dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                        dwMabatakiTime = nt + dwMabatakiSpeed;
                        MabatakiMode = 0;
                    }
                    break;
            }
        }
    }

}
