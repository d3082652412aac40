/*
 * Static counters reset on Start; any collision requests an IK reset, and collisions while the
 * mouth is in state 1, 4 or 5 start chewing and count one.
 */
using UnityEngine;

public class EndChikuwa : MonoBehaviour
{
  public static int ChikuwaEatCount;
  public static bool ChikuwaTexChangeFlag;

  void Start()
  {
    ChikuwaEatCount = 0;
    ChikuwaTexChangeFlag=false;
  }

  void Update()
  {
  }

  void OnCollisionEnter(Collision collisionInfo)
  {
    moveObject.ikResetFlag = true;
    // In states 2 or 3, while chewing is already running, a collision still resets the IK but is
    // not counted.
    if(MeshMorpher.morpNo==1||MeshMorpher.morpNo==4||MeshMorpher.morpNo==5){
      MeshMorpher.morpNo = 2;
      ChikuwaEatCount++;
      MeshMorpher.morpFlag = true;
    }
  }

  void OnCollisionExit(Collision collisionInfo)
  {
  }

}
