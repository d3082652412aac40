/*
 * Moves this object along its local y, away from its start, at a growing rate. It snaps back to
 * the start with a new random x when moveY passes -0.4 or eatResetFlag is set, and ikResetFlag
 * restores the start position.
 */
using UnityEngine;

public class game_moveobject : MonoBehaviour
{
	public GameObject eyeL;
	public GameObject eyeR;

	public GameObject audio_a;
	public GameObject audio_b;
	public GameObject audio_c;
	public static float tiltPosY;
	public static float chikuwaT;
	private Vector3 resPos = new Vector3(0f, 0f, 0f);
	private float randomPosX;
	public static bool ikResetFlag;
	private float moveY;
	public static bool eatResetFlag;

	void Start()
	{
		ikResetFlag = false;
		this.resPos = transform.position;
	}

	void Update()
	{
		if (ikResetFlag)
		{
			ikResetFlag = false;
			transform.position = this.resPos;
		}
		Matrix4x4 matrix = transform.worldToLocalMatrix;
		Vector3 ydir = new Vector3(matrix.m10, matrix.m11, matrix.m12).normalized;
		Vector3 v = new Vector3(this.randomPosX, transform.position.y, transform.position.z);
		// The whole of moveY is added to the current position each frame, so every step is larger
		// than the last; moveY passes -0.4 after about 0.33 s.
		this.moveY -= Time.deltaTime * 1.2f;
		v += this.moveY * ydir;
		if (this.moveY < -0.4f || eatResetFlag)
		{
			this.moveY = 0f;
			// On a snap-back, v takes resPos, so the new randomPosX is used from the next frame.
			v = this.resPos;
			transform.position = this.resPos;
			this.randomPosX = UnityEngine.Random.Range(-2f, 2f);
			if (eatResetFlag)
			{
                audio_b.audio.Play();
                eatResetFlag = false;
			}
		}
		transform.position = v;
	}

	/// <summary>
	/// Plays clip from a temporary object at position and destroys that object after clip.length
	/// seconds.
	/// </summary>
	private AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		GameObject gameObject = new GameObject("One shot audio:" + clip.name);
		gameObject.transform.position = position;
		AudioSource audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
		UnityEngine.Object.Destroy(gameObject, clip.length);
		return audioSource;
	}
}
