using UnityEngine;

public class EnemyInstantiator : MonoBehaviour
{
	public GameObject type;
	public float minDistanceToPlayer = 150f;
	Transform player;
	GameObject instance;
	RaycastHit hit;
	Ray objRay;
	bool isUsed;

	//Запуск:
	void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	//Апдейт:
	void Update ()
	{
		//Каждые 50 кадров проверям видит ли нас игрок
		if (Time.frameCount % 50 == 0)
		{
			// Checked every 50th frame to limit distance checks.
			LookForPlayer();
		}
	}

	void LookForPlayer ()
	{
		//Если игрок близко
		if (Vector3.Distance(transform.position, player.position) < minDistanceToPlayer)
		{
			//И мы еще не спавнили дичь
			if (!isUsed)
			{
				// Only one instance exists per spawner at a time; leaving the radius removes it,
				// so a killed enemy respawns when the player returns.
				instance = Instantiate(type, transform.position, Quaternion.identity) as GameObject;	//Спавним, ставим коромысло "уже используется"
				isUsed = true;
			}
		}else
		{
			Destroy(instance);
			isUsed = false;
		}
	}
}
