/*
 * Plays a random cry, places a pooled group member at a random local x and z, and flies it forward
 * at speed.
 */
using UnityEngine;

public class GroupFlyingManager : MonoBehaviour
{
	public float speed;
	public Animator m_Animator;
	public AudioSource cryingAudio;
	public AudioClip[] cryingSound;
	private Vector3 m_StartPosition;
	private float xPos;
	private float zPos;
	private int cryingNum;
    Vector3 relativePos;
    Transform transform;

	private void OnEnable()
	{
		if (cryingSound.Length > 1) { cryingNum = Random.Range(0, cryingSound.Length); }
		cryingAudio.clip = cryingSound[cryingNum];
		cryingAudio.Play();

		// Integer Range gives -5 to 4 on each axis while y is kept; for example, picks of 3 and -5
		// place it at (3, y, -5).
		xPos = Random.Range(-5, 5);
		zPos = Random.Range(-5, 5);
		m_StartPosition.x = xPos;
		m_StartPosition.y = gameObject.transform.localPosition.y;
		m_StartPosition.z = zPos;
		gameObject.transform.localPosition = m_StartPosition;

		m_Animator.SetFloat("aMultiplier", speed * 0.3f);
	}

	void Start()
	{
		transform = GetComponent<Transform>();
	}

	void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
	}
}
