/*
 * Flies a pooled fireball forward at a randomized speed. When it drops below y 0 or touches a
 * collider outside layers 2 and 9, it returns to the obstacle pool and leaves an explosion that is
 * destroyed after two seconds. It damages the player only on a Player-tagged layer 11 hit.
 */
using UnityEngine;

public class DropFireball : MonoBehaviour
{
	public float damage = 30f;
	public float speed;
	public GameObject explotion;


	private GameObject player;
	private GameObject objectPool;
	private PlayerHealth playerHealth;


	private float defaultSpeed = 40f;
	private float randomValue;

	private void Start()
	{
		player = GameObject.FindWithTag("Player");
		objectPool = GameObject.FindWithTag("ObjectPool");
		playerHealth = player.GetComponent<PlayerHealth>();
	}

	private void OnEnable()
	{
		// Resetting first makes each reuse from the pool draw a fresh offset instead of
		// accumulating; the integer Range gives -10 to 9, so speed is 30 to 49.
		speed = defaultSpeed;

		randomValue = Random.Range(-10, 10);
		speed += randomValue;
	}

	void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);

		if (transform.position.y < 0)
		{
			Singleton<ObstaclePool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
			GameObject newExpl = Instantiate(explotion);
			newExpl.transform.position = transform.position;
			Destroy(newExpl, 2f);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != 2 && other.gameObject.layer != 9)
		{
			Singleton<ObstaclePool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);

			if (other.gameObject.CompareTag("Player") && other.gameObject.layer == 11)
			{
				playerHealth.TakeDamage(damage);
				playerHealth.CameraShake();
			}

			GameObject newExpl = Instantiate(explotion);
			newExpl.transform.position = transform.position;
			Destroy(newExpl, 2f);
		}
	}
}
