/*
 * Flies a pooled bird forward and, every 0.2 seconds, returns it to the obstacle pool under its
 * name once it is over 10 units behind the player in the player's local space or beyond x ±50.
 * OnEnable picks a cry, sets name-specific motion and starts that check, while Start caches the
 * objects the check and Update use.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FlyingManager : MonoBehaviour 
{
	public float speed;
	public AudioSource cryingAudio;
	public AudioClip[] cryingSound;

	
    GameObject player;
    GameObject objectPool;
	Animator m_Animator;
    Vector3 relativePos;
    bool enable;
    int cryingNum;
	/// <summary>
	/// Hides the inherited transform property and is set only in Start, so Update and the coroutine
	/// rely on Start having run.
	/// </summary>
	Transform transform;
	private Vector3 rotVector = new Vector3(0, 180, 0);
	
    void OnEnable ()
    {
		if (cryingAudio != null)
		{
			// With one clip no pick is made and cryingNum stays 0.
			if (cryingSound.Length > 1) { cryingNum = Random.Range (0, cryingSound.Length); }
			cryingAudio.clip = cryingSound [cryingNum];
			cryingAudio.Play ();
		}
		
		if(gameObject.name == "Eagle"){
			// Incremental looping adds another 180 degrees every 7 seconds without end, so the
			// tween has to be killed before pooling.
			gameObject.transform.DORotate(rotVector, 7, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
		}

		if (gameObject.name == "Seagull")
		{
			m_Animator = GetComponent<Animator>();
			m_Animator.SetFloat("aMultiplier", speed * 0.3f);
		}
		enable = true;
		StartCoroutine(SlowUpdate());
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        objectPool = GameObject.FindGameObjectWithTag("ObjectPool");
		transform = GetComponent<Transform>();
		
	}

	public IEnumerator SlowUpdate()
	{
		yield return new WaitForSeconds(.2f);
		if (gameObject.activeInHierarchy)
		{
			while (enable)
			{
				relativePos = player.transform.InverseTransformPoint(transform.position);
				if (relativePos.z < -10f || (transform.position.x > 50f || transform.position.x < -50f))
				{
					enable = false;
					gameObject.transform.DOKill(false);
					switch (gameObject.name)
					{
						case "Seagull":
							Singleton<ObstaclePool>.Instance.PushToPool("Seagull", gameObject, objectPool.transform);
							break;
						case "Seagulls":
							Singleton<ObstaclePool>.Instance.PushToPool("Seagulls", gameObject, objectPool.transform);
							break;
						case "Eagle":
							Singleton<ObstaclePool>.Instance.PushToPool("Eagle", gameObject, objectPool.transform);
							break;
					}
				}
				yield return new WaitForSeconds(.2f);
			}
		}
		yield return null;
	}
	
	void Update ()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }
}
