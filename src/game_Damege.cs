/*
 * When a collision arrives and no hit is in progress, a body nearer than z 5 that is not on layer
 * 9 starts hurt morph 6 through game_MeshMorpher's static flags and sets
 * game_moveobject.eatResetFlag.
 */
using UnityEngine;

public class game_Damege : MonoBehaviour {
	public	static	bool	ChikuwaTexChangeFlag;
	public static	int		ChikuwaEatCount;



	// Use this for initialization
	void Start () {
	
	}
	


	void Update () {

	}
	
	void OnCollisionEnter ( Collision collisionInfo ) {
		if ( game_MeshMorpher.damegeFlag == false ) {
			if ( collisionInfo.gameObject.transform.position.z < 5 ) {
				if ( collisionInfo.gameObject.layer == 9 ) {
				} else {
					game_MeshMorpher.morpNo = 6;
					game_MeshMorpher.damegeFlag = true;

					game_moveobject.eatResetFlag = true;
					game_MeshMorpher.morpFlag = true;


				}
			}
		}
	}




}
