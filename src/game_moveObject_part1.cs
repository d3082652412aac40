/*
 * Drives the chikuwa and the scene's sounds, animation and eye targets from static flags shared
 * with other classes. Each Update sets audio pitch and then returns unless EatCountGUI.playMode is
 * 1. An ikResetFlag request puts the chikuwa back at its start pose and plays the idle clip for
 * chikuwaMode. A single touch moves game_ChikuwaCamera_part1.mainCase from 0 to 1; while it is 1,
 * the chikuwa is pushed along its local y, a "3" clip starts once, the eyes follow lookTarget, and
 * audio_c's volume follows finger movement.
 */
using UnityEngine;

public class game_moveObject_part1 : MonoBehaviour
{
    public Animation a;

    public GameObject chikuwa;
    public GameObject chikuwa_atari;
    public GameObject lookTarget;

    public GameObject eyeL;
    public GameObject eyeR;

    public GameObject audio_a;
    public GameObject audio_b;
    public GameObject audio_c;

    bool audio_a_start_flag;
    bool audio_b_start_flag;
    bool motion_a_to_b_flag;
    private Vector3 resPos = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 targetPos = new Vector3(0.0f, 0.0f, 0.0f);
    private Quaternion resRot = new Quaternion(0, 0, 0, 0);
    public static float tiltPosY;
    public static float chikuwaT;
    private float audio_c_volume = 1.0f;
    /// <summary>
    /// Set by game_MeshMorpher_part1 to 0, 1 or 2, which picks between the p, pp and ppp clip
    /// names.
    /// </summary>
    public static int chikuwaMode;
    public static bool ikResetFlag;
    private float TotalPosY;
    /// <summary>
    /// While true, the push in mainCase 1 is skipped; a reset clears it.
    /// </summary>
    public static bool move_stop_flag;


    void Start()
    {
        ikResetFlag = false;
        resPos = chikuwa.transform.localPosition;
        resRot = chikuwa.transform.localRotation;
        TotalPosY = 0.0f;
        motion_a_to_b_flag = false;
    }

    void Update()
    {
        // Nothing at all is updated while DeviceMenu.iconHover is set.
        if (DeviceMenu.iconHover == true) return;

        if (EatCountGUI.sp_flag)
        {
            audio_a.audio.pitch = 1.2f;
            audio_b.audio.pitch = 1.2f;
            audio_c.audio.pitch = 1.2f;
        }
        else
        {
            audio_a.audio.pitch = 1f;
            audio_b.audio.pitch = 1f;
            audio_c.audio.pitch = 1f;
        }

        if (EatCountGUI.playMode != 1)
        {

            // Outside playMode 1, all three sources are stopped every frame unless
            // audio_b_start_flag is set.
            if (!audio_b_start_flag)
            {
                
                if (audio_a.audio.isPlaying)
                {
                    audio_a.audio.Stop();
                }
                if (audio_b.audio.isPlaying)
                {
                    audio_b.audio.Stop();
                }
                if (audio_c.audio.isPlaying)
                {
                    audio_c.audio.Stop();
                }
            }
            

            return;
        }

        if (ikResetFlag)
        {
            ikResetFlag = false;
            // audio_b plays once per reset after a and c stop; the flag is cleared a few steps
            // below, so the next reset plays it again.
            if (!audio_b_start_flag)
            {
                if (audio_a.audio.isPlaying)
                {
                    audio_a.audio.Stop();
                }
                if (audio_c.audio.isPlaying)
                {
                    audio_c.audio.Stop();
                }
                audio_b.audio.Play();
                audio_b_start_flag = true;
            }
            
            chikuwa.transform.localPosition = resPos;
            chikuwa.transform.localRotation = resRot;
            TotalPosY = 0.0f;

            audio_a_start_flag = false;
            audio_b_start_flag = false;
            move_stop_flag = false;

            // The reset leaves mainCase at 2 unless this was a game start, in which case only
            // gameStartFlag is cleared.
            if (EatCountGUI.gameStartFlag == false)
            {
                game_ChikuwaCamera_part1.mainCase = 2;
            }
            else
            {
                EatCountGUI.gameStartFlag = false;
            }


            chikuwa.active = false;
            chikuwa_atari.active = false;

            switch (chikuwaMode)
            {
            case 0:
                a.CrossFade("p1");
                break;

            case 1:
                a.CrossFade("pp1");
                break;

            case 2:
                a.CrossFade("ppp1");
                break;

            }

        }
        // A touch starts the chikuwa phase only from mainCase 0: in spGameModeFlag mode any frame
        // with one touch does, and otherwise only the frame in which the touch begins.
        if (!DeviceMenu.iconHover && !DeviceMenu.iconHover2 && game_ChikuwaCamera_part1.mainCase == 0 && Input.touchCount == 1)
        {
            if (EatCountGUI.spGameModeFlag == false)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    game_ChikuwaCamera_part1.mainCase = 1;
                }
            }
            else
            {
                game_ChikuwaCamera_part1.mainCase = 1;
            }
            
        }
        // mainCase 2 lasts through the touch test above, so a reset frame cannot start a new
        // phase; it then becomes 0.
        if (game_ChikuwaCamera_part1.mainCase == 2) game_ChikuwaCamera_part1.mainCase = 0;


        if ((game_ChikuwaCamera_part1.mainCase == 1) && (move_stop_flag == false))
        {
            Matrix4x4 matrix = chikuwa.transform.worldToLocalMatrix;
            // ydir is the normalized second row of worldToLocalMatrix, which points along the
            // chikuwa's local y in world space.
            Vector3 ydir = new Vector3(matrix.m10, matrix.m11, matrix.m12).normalized;

            targetPos = chikuwa.transform.position;
            tiltPosY = game_ChikuwaCamera_part1.chikuwaMoveValue;

            // TotalPosY is the net push. A step that would bring it to zero or below is undone, so
            // the treat never moves back past its start. Example: tiltPosY -0.1 pushes 0.1 along
            // ydir, while +0.1 from rest is undone.
            TotalPosY -= tiltPosY;
            
            if (TotalPosY > 0)
            {
                targetPos -= tiltPosY * ydir;
            }
            else
            {
                TotalPosY += tiltPosY;
            }
            chikuwa.transform.position = targetPos;
        }

        /*------------------------
         * ちくわ-----または自己紹介への切り替わり
         * --------------------------*/
        if (game_ChikuwaCamera_part1.mainCase == 0)
        {
            // Leaving the chikuwa phase clears both start flags, so the next entry replays audio_c
            // and its "3" clip.
            if (audio_a.audio.isPlaying)
            {
                audio_a.audio.Stop();
            }
            if (audio_c.audio.isPlaying)
            {
                audio_c.audio.Stop();
            }
            audio_a_start_flag = false;
            motion_a_to_b_flag = false;

            eyeL.GetComponent<game_lookAt2>().ChangeTarget(Camera.mainCamera.transform);
            eyeR.GetComponent<game_lookAt2>().ChangeTarget(Camera.mainCamera.transform);
        }
        else if (game_ChikuwaCamera_part1.mainCase == 1)
        {
            // On the first frame of mainCase 1, audio_b and audio_c are stopped and audio_c is
            // restarted from the beginning.
            if (!audio_a_start_flag)
            {

                if (audio_b.audio.isPlaying)
                {
                    audio_b.audio.Stop();
                }
                if (audio_c.audio.isPlaying)
                {
                    audio_c.audio.Stop();
                }
                audio_c.audio.Play();
                audio_a_start_flag = true;
            }

            if (!motion_a_to_b_flag)
            {
                motion_a_to_b_flag = true;
                switch (chikuwaMode)
                {
                case 0:
                    a.CrossFade("p3");
                    break;

                case 1:
                    a.CrossFade("pp3");
                    break;

                case 2:
                    a.CrossFade("ppp3");
                    break;
                }
            }
            // The eye targets are reassigned every frame in either case.
            eyeL.GetComponent<game_lookAt2>().ChangeTarget(lookTarget.transform);
            eyeR.GetComponent<game_lookAt2>().ChangeTarget(lookTarget.transform);
        }


        if (game_ChikuwaCamera_part1.mainCase == 1)
        {
            // audio_c plays at full volume while one finger moves horizontally, restarting if it
            // has stopped. Otherwise it fades by 2 per second, from 1 to silent in 0.5 s, without
            // being stopped.
            if (Input.touchCount == 1 && Input.GetAxis("Mouse X") != 0)
            {
                audio_c_volume = 1.0f;
                if (!audio_c.audio.isPlaying)
                {
                    audio_c.audio.Play();
                }
            }
            else
            {
                
                if (audio_c_volume > 0)
                {
                    audio_c_volume -= Time.deltaTime * 2;
                    if (audio_c_volume <= 0)
                    {
                        audio_c_volume = 0;
                    }
                }
            }
            audio_c.audio.volume = audio_c_volume;
        }
    }
}
