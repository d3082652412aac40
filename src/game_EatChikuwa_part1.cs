using UnityEngine;

public class game_EatChikuwa_part1 : MonoBehaviour {
	public	GameObject			target;

	public	static	int		ChikuwaEatCount;
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	
	void OnCollisionEnter ( Collision collisionInfo ) {

		// Any contact, on any layer, asks game_MeshMorpher_part1 for bite morph 1.
		game_MeshMorpher_part1.morpFlag = true;
		game_MeshMorpher_part1.morpNo = 1;
	}



	void OnCollisionExit ( Collision collisionInfo ) {



	}
}
