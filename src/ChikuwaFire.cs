/*
 * Launches a chikuwa or hammer prefab with an upward force every half second while
 * game_MeshMorpher reports play mode 1 and no damage. Update runs the timer, rolls for a hammer
 * and picks a random spawn point. FireRocket then picks the prefab, height offset and mass from
 * game_EatChikuwa.ChikuwaEatCount.
 */
using UnityEngine;

//------------------
//	竹輪発射攻撃
//------------------

public class ChikuwaFire : MonoBehaviour
{

    public float speed = 10, smooth = 2, tiltAngle = 10;

    public GameObject target;   //プレハブ1
    public GameObject target2;  //プレハブ2 ハンマー

    Vector3 defPos = new Vector3(0f, 0f, 0f);
    Quaternion defRot = new Quaternion(0f, 0f, 0f, 0f);

    Vector3 attackPos = new Vector3(0f, 0f, 0f);

    public HeadLookController headLook; //首
    bool shotFlag;      //発射フラグ
    bool hammerFlag;    //ハンマー用フラグ

    float ctime;    //発射判定用タイム

    /// <summary>
    /// Shots since the last hammer. Once it passes 10, the hammer chance rises from 1 in 3 to 1 in
    /// 2.
    /// </summary>
    int nonHammerCount;

    void Start()
    {
        defPos = transform.position;
        defRot = transform.rotation;

        shotFlag = false;
        hammerFlag = false;

        ctime = 0;

        nonHammerCount = 0;
    }

    void Update()
    {
        if (game_MeshMorpher.gamePlayMode == 1 && !game_MeshMorpher.damegeFlag)
        {

            ctime += Time.deltaTime;

            if (ctime >= 0.5f)
            {
                ctime = 0;

                if (nonHammerCount > 10)
                {
                    // Random.Range with ints excludes the maximum, so (0, 2) yields 0 or 1 and (0,
                    // 3) yields 0, 1 or 2.
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        hammerFlag = true;
                        nonHammerCount = 0;
                    }
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 3) == 1)
                    {
                        hammerFlag = true;
                        nonHammerCount = 0;
                    }
                }

                if (!hammerFlag)
                {
                    nonHammerCount++;
                }

                attackPos.x = UnityEngine.Random.Range(0, Screen.width);
                attackPos.y = Screen.height * 0.9f;
                attackPos.z = 100f;

                attackPos = Camera.main.ScreenToWorldPoint(attackPos);

                // Integer Range(-4, 4) gives a spawn x from -4 to 3.
                defPos = new Vector3(UnityEngine.Random.Range(-4, 4), 2.8f, -9.3f);
                defRot = transform.rotation;

                shotFlag = true;
            }
        }

        if (shotFlag){
            FireRocket(attackPos);
            shotFlag = false;
        }
    }

    void FireRocket(Vector3 at)
    {
        GameObject obj;

        if (hammerFlag)
        {
            hammerFlag = false;
            // There are three tiers by eat count: up to 9, 10 to 19, and 20 or more. Hammers rise
            // 1.4 in the first tier, stay put in the second and drop 1.4 in the third.
            if (game_EatChikuwa.ChikuwaEatCount > 9 && game_EatChikuwa.ChikuwaEatCount <= 19)
            {
            }else if(game_EatChikuwa.ChikuwaEatCount > 19){
                defPos.y -= 1.4f;
            }else{
                defPos.y += 1.4f;
            }


            obj = Instantiate(target2, defPos, transform.rotation) as GameObject;

            // In the lowest tier the prefab's own mass is kept.
            if(game_EatChikuwa.ChikuwaEatCount > 9 && game_EatChikuwa.ChikuwaEatCount <= 19){
                obj.rigidbody.mass = 2f;
            }else if(game_EatChikuwa.ChikuwaEatCount > 19){
                obj.rigidbody.mass = 1f;
            }

        }
        else
        {
            // Chikuwa spawn 0.6 lower in the middle tier and 1.4 lower in the top tier.
            if (game_EatChikuwa.ChikuwaEatCount > 9 && game_EatChikuwa.ChikuwaEatCount <= 19)
            {
                defPos.y -= 0.6f;
            }else if(game_EatChikuwa.ChikuwaEatCount > 19){
                defPos.y -= 1.4f;
            }

            obj = Instantiate(target, defPos, transform.rotation) as GameObject;

            if(game_EatChikuwa.ChikuwaEatCount > 9 && game_EatChikuwa.ChikuwaEatCount <= 19){
                obj.rigidbody.mass = 1.5f;
            }else if(game_EatChikuwa.ChikuwaEatCount > 19){
                obj.rigidbody.mass = 1f;
            }
        }

        // The same 3000 force is applied along this object's up axis as captured at shot time. A
        // lighter body accelerates more, so mass 1 gets twice the acceleration of mass 2.
        Vector3 f = defRot * (Vector3.up * 3000);

        obj.rigidbody.AddForce(f.x, f.y, f.z);
    }
}
