using UnityEngine;

public class EatChikuwa : MonoBehaviour
{
	public GameObject target;
	public static int ChikuwaEatCount;

	// Use this for initialization
	void Start()
	{
	}
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Every collision, with any object, requests morph 1; the count and target are not used here.
	/// </summary>
	void OnCollisionEnter(Collision collisionInfo) {
		MeshMorpher.morpFlag = true;
		MeshMorpher.morpNo = 1;
	}

	void OnCollisionExit(Collision collisionInfo) {
	}
}
