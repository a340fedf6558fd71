using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {

	Transform player;
	PlayerController pc;
	NavMeshAgent agent;
	Animator anim;
	GameObject skull;

	public AudioSource[] attackSound;
	public AudioSource dieSound;
	public float baseSpeed;

	bool isAlive;
	bool isPlayerSpotted;
	bool isAttacking;
	public int evolutionLevel;

	List<Vector3> wayPoints = new List<Vector3>(); //Точки где может набудильник
	public int baseSize = 1;	//Базовый размер врага, в зависимости от крыс по дефолту будет складываться
	public float visibility = 30f;	//Расстояние обнаружения игрока
	public float attackRange = 12f;	//Расстояние атаки

	public float attackSpeed = 1.5f;	//Скорость атаки

	float minDistanceToWayPoint = 1f;	//Расстояние, на каком дистанции считается, что враг пришел в точку, и на тык ставится новая
	bool isAttackReady = true;
	public int health = 100;	//Здоровье по деволту
	public int damage = 10;	//Урон

	//Запуск:
	void Start ()
	{
		//Находим NavAgent
		agent = GetComponent<NavMeshAgent>();
		//Задаем размер и соответственно уровень врага, а также скорость
		int size = Random.Range(1, 4);
		// Random.Range on ints excludes the upper bound, so the size factor is 1, 2 or 3 before
		// baseSize scales it.
		size *= baseSize;
		evolutionLevel += (size - 1);
		agent.speed = size * baseSpeed;
		transform.localScale = Vector3.one * size;	//и запоминаем его
		// With baseSize 1 the range becomes 6, 12 or 18 before the floor below lifts it.
		attackRange *= (size / 2f);	//Радиус атаки враг получает в зависимости от его размера
		if (attackRange < 15) attackRange = 15;	//Защита от слишком маленького радиуса атаки

		//Заполняем лист точек вейпоинтов, и удоляем эти точки
		foreach (Transform t in transform.GetChild(0))
		{
			wayPoints.Add(t.position);
		}
		// The first child only holds waypoint markers; once their world positions are copied it is
		// removed, so child index 1 becomes index 0 only after the end of this frame.
		Destroy(transform.GetChild(0).gameObject);

		//Инициализация
		player = GameObject.FindGameObjectWithTag("Player").transform;
		pc = player.GetComponent<PlayerController>();
		// This still finds the skull at index 1 because Destroy takes effect at the end of the
		// frame.
		skull = transform.GetChild(1).gameObject;
		anim = GetComponent<Animator>();
		// Needs at least one waypoint, otherwise indexing the empty list throws.
		SetNewWaypoint();
		isAlive = true;
		anim.SetBool("isRunning", true);
	}

	//Апдейт:
	void Update ()
	{
		if (isAlive)
		{
			//Watch player
			if (Time.frameCount % 25 == 0)
			{
				WatchPlayer();	//Каждые 25 кадров враг смотрит не видит ли он игрока
			}

			//Если видит игрока:
			if (isPlayerSpotted)
			{
				agent.SetDestination(player.position);	//Ставит курс на игрока

				//Если может атаковать:
				if (isAttacking)
				{
					AttackPlayer();	//Атакует игрока
					Vector3 target = player.position;

					target.y = transform.position.y;
					transform.LookAt(target);	//Смореть на него
				}
			}else
			{
				//Иначе бегает по всем вейпоинтам
				if (Time.frameCount % 25 == 0)
				{
					WatchYourStep();
				}
			}
		}

		//Очень редко проверяет нужен ли черепок
		if (Time.frameCount % 150 == 0)
		{
			// The skull shows when this enemy out-levels the player; it is refreshed every 150
			// frames, even after death.
			if (pc.evolutionLevel < evolutionLevel)
			{
				skull.SetActive(true);
			}else
			{
				skull.SetActive(false);
			}
		}
	}

	//Умирание
	void ImDead ()
	{
		isAlive = false;
		agent.enabled = false;
		dieSound.Play();
	}

	//Определять куда идти
	void WatchYourStep ()
	{
		//Если возле точки
		if (agent.remainingDistance < minDistanceToWayPoint)
		{
			SetNewWaypoint();	//Ставит новыый путь
		}
	}

	//Смотреть не видим ли игрока
	void WatchPlayer ()
	{
		//Если близок к игроку
		if (Vector3.Distance(transform.position, player.position) < visibility)
		{
			isPlayerSpotted = true;
			//Если видим игрока
			if (Vector3.Distance(transform.position, player.position) < attackRange)
			{
				agent.Stop();	//Если игрок близко, то мы останавливаемся и готовимся к атаке
				isAttacking = true;

				//РЕБЯТА, ЕСЛИ ЧТО ТО НЕ РАБОТАЕТ - ЭТО СДЕСЬ!!!!!!
				if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
				{
					anim.SetTrigger("Attack");	//Включает атаку
				}
			}else
			{
				agent.Resume();	//Если игрок недалеко, они бегом к нему
				isAttacking = false;
			}
		}else
		{
			isPlayerSpotted = false;	//Враг не видит игрока
		}
	}

	//Атака игрока
	void AttackPlayer ()
	{
		if (isAttackReady)
		{
			SendDamage();	//Отправляем ему урон
			isAttackReady = false;
			Invoke("AttackReload", attackSpeed);
			// Only indices 0 and 1 are ever picked, so attackSound needs at least two entries.
			attackSound[Random.Range(0, 2)].Play();	//Атака рандомно озвучена
		}
	}

	//Перезарядка атаки
	void AttackReload ()
	{
		isAttackReady = true;
	}

	//Отправляем урон, зависящий от эволюции врага и игрока
	void SendDamage ()
	{
		// An enemy below the player's level deals a quarter damage, integer-divided: 10 becomes 2.
		if (pc.evolutionLevel > evolutionLevel)
		{
			pc.TakeDamage(damage / 4);
		}else
		{
			pc.TakeDamage(damage);
		}
	}

	void SetNewWaypoint ()
	{
		//Случайно, как это настояший мафиозо
		int r = Random.Range(0, wayPoints.Count);
		agent.SetDestination(wayPoints[r]);	//Ставит курс на какую от точек
	}

	//Получение урона
	//!! Теперь проверяет можно ли бить врага
	public bool TakeDamage (int d)
	{
		health -= d;
		if (health <= 0)	//Проверка на смерть
		{
			// Hits on an already dead enemy return true, so the player does not count the same
			// kill twice.
			if (!isAlive)
			{
				return true;	//враг нужем
			}

			ImDead();	//Умираем
			anim.SetTrigger("Die");
		}
		// Returns false only on the hit that kills; the caller treats false as a kill.
		return isAlive;
	}
}
