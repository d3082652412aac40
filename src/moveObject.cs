using UnityEngine;

/// <summary>
/// Moves the treat along the drag in the feeding viewer, driven by ChikuwaCamera, plays the drag
/// and eating sounds, and switches head animations and eye targets by stage.
/// </summary>
public class moveObject : MonoBehaviour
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

    bool motion_a_to_b_flag;
    private Vector3 resPos = new Vector3(0.0f, 0.0f, 0.0f);
    private Quaternion resRot = new Quaternion(0, 0, 0, 0);
    public static float chikuwaT;
    public static int chikuwaMode;
    public static bool ikResetFlag;
    private float TotalPosY;


    void Start()
    {
        ikResetFlag = false;
        // Rest pose used to put the treat back after each bite.
        resPos = chikuwa.transform.localPosition;
        resRot = chikuwa.transform.localRotation;
        TotalPosY = 0.0f;
        motion_a_to_b_flag = false;
    }

    void Update()
    {
        // One-shot reset after a bite: plays audio_b, returns the treat to rest, hides it and its
        // hit object, and goes back to the current stage's idle animation.
        if (ikResetFlag)
        {
            ikResetFlag = false;
            audio_b.audio.Play();

            chikuwa.transform.localPosition = resPos;
            chikuwa.transform.localRotation = resRot;
            TotalPosY = 0.0f;

            ChikuwaCamera.mainCase = 2;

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
        // A new single touch throws the treat again.
        if (!DeviceMenu.iconHover && !DeviceMenu.iconHover2 && ChikuwaCamera.mainCase == 0 && Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                ChikuwaCamera.mainCase = 1;
            }
        }
        if (ChikuwaCamera.mainCase == 2) ChikuwaCamera.mainCase = 0;

        if (ChikuwaCamera.mainCase == 1)
        {
            Matrix4x4 matrix = chikuwa.transform.worldToLocalMatrix;
            // The second row of worldToLocalMatrix is the treat's local Y axis in world space.
            Vector3 ydir = new Vector3(matrix.m10, matrix.m11, matrix.m12).normalized;

            Vector3 targetPos = chikuwa.transform.position;
            float tiltPosY = ChikuwaCamera.chikuwaMoveValue;

            // TotalPosY is the net push; a step that would bring it to zero or below is undone, so
            // the treat never moves back past its rest.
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

            // The drag sound and animation start once per throw.
            if (!motion_a_to_b_flag)
            {
                motion_a_to_b_flag = true;
                if (audio_b.audio.isPlaying)
                {
                    audio_b.audio.Stop();
                }
                audio_c.audio.Play();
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
            eyeL.GetComponent<game_lookAt2>().ChangeTarget(lookTarget.transform);
            eyeR.GetComponent<game_lookAt2>().ChangeTarget(lookTarget.transform);
        }
        else if (ChikuwaCamera.mainCase == 0)
        {
            if (audio_a.audio.isPlaying)
            {
                audio_a.audio.Stop();
            }
            if (audio_c.audio.isPlaying)
            {
                audio_c.audio.Stop();
            }
            motion_a_to_b_flag = false;

            eyeL.GetComponent<game_lookAt2>().ChangeTarget(Camera.mainCamera.transform);
            eyeR.GetComponent<game_lookAt2>().ChangeTarget(Camera.mainCamera.transform);
        }
    }
}
