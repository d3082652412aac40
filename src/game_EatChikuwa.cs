/*
 * When a collision arrives and no hit is in progress, a body nearer than z 5 on layer 9 is eaten:
 * it plays morph 1, is counted and is destroyed. Any other body that near starts hurt morph 6 and
 * shows blood, which Update hides after one second.
 */
using UnityEngine;

public class game_EatChikuwa : MonoBehaviour {
	public	static	bool	ChikuwaTexChangeFlag;
	public static	int		ChikuwaEatCount;
	public	GameObject		blood;
	private	float			bloodTime;

	// Use this for initialization
	void Start () {
		ChikuwaTexChangeFlag = false;
		ChikuwaEatCount = 0;
	}
	


	void Update () {
		if ( blood && blood.active ) {
			bloodTime += Time.deltaTime;
			if ( bloodTime >= 1 ) {
				bloodTime = 0;
				blood.active = false;
			}
		}

	}
	
	void OnCollisionEnter ( Collision collisionInfo ) {
		if ( game_MeshMorpher.damegeFlag == false ) {
			if ( collisionInfo.gameObject.transform.position.z < 5 ) {
				if ( collisionInfo.gameObject.layer == 9 ) {
					game_MeshMorpher.morpNo = 1;

					game_moveobject.eatResetFlag = true;
					game_MeshMorpher.morpFlag = true;

					// game_MeshMorpher reads this count after chewing: 10 raises rank 1, and 20
					// swaps the texture.
					ChikuwaEatCount++;
					Destroy ( collisionInfo.gameObject );
				} else {
					game_MeshMorpher.morpNo = 6;
					game_moveobject.eatResetFlag = true;
					game_MeshMorpher.morpFlag = true;
					game_MeshMorpher.damegeFlag = true;
					if ( blood ) {
						blood.active = true;
					}
				}
			}
		}
	}



}
