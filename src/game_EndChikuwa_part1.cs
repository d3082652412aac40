/*
 * Start zeroes the static counters and the texture flag, any collision raises
 * game_moveObject_part1.move_stop_flag, and leaving a collision does nothing.
 */
using UnityEngine;

public class game_EndChikuwa_part1 : MonoBehaviour {
	public	static	int		ChikuwaEatCount;
	public	static	int		ChikuwaEatCount_2;

	public	static	int		ChikuwaEatCount_total;
	public	static	bool	ChikuwaTexChangeFlag;

	// Use this for initialization
	void Start () {
		ChikuwaEatCount_total = 0;
		ChikuwaEatCount_2 = 0;
		ChikuwaEatCount = 0;
		ChikuwaTexChangeFlag = false;
		
	}
	
	// Update is called once per frame
	void Update () {
	}


	void OnCollisionEnter ( Collision collisionInfo ) {

		game_moveObject_part1.move_stop_flag = true;
	}



	void OnCollisionExit ( Collision collisionInfo ) {



	}
}
