using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour
{
	//Переменные:
	public GameObject[] hats;
	public AudioSource attackSound;
	public int damage;
	public int coins;
	public float energy = 100f;
	bool canBite;
	EnemyController enemy;
	UISignal ui;
	public float speed = 12f;
	float curSpeed;

	float rotateSpeed = 3f;
	public bool isRushing;
	Vector3 forward;
	CharacterController cc;
	Animator anim;
	public int baseDamage = 10;
	public int health = 100;	//Здоровье по дефолту
	public int scoreToEvolution = 3;	//Сколько нужно убить врагов до эволюции

	public int	evolutionLevel = 1;	//Уровень эволюции

	public GameObject scratch;

	//При входе в лицевой триггер начинает нас анализировать
	void OnTriggerStay (Collider other)
	{
		// The enemy is kept from the first frame of contact, so with two enemies in the trigger
		// only the first is bitten.
		if (other.tag == "Enemy")	//Если это враг (тэг!)
		{
			if (enemy == null)	//Если мы не присвоили переменной враг
			{
				enemy = other.gameObject.GetComponent<EnemyController>();	//Присвоить
			}
			canBite = true;	//Можем укусить
		}else
		{
			canBite = false;	//Если кого - то еще, то укусить нельзя
			enemy = null;		//один хрен, теперь тут никого нет
		}
	}

	//При выходе из лицевого триггера убрать переменную, чтобы она не кусала всех за разом
	void OnTriggerExit (Collider other)
	{
		enemy = null;
		canBite = false;
	}

	//Запуск:
	void Start ()
	{
		InvokeRepeating("SomeAds", 60f, 60f);

		// The saved "Current" index selects the hat; it must be inside the hats array.
		hats[PlayerPrefs.GetInt("Current")].SetActive(true);

		damage = baseDamage * evolutionLevel;
		cc = GetComponent<CharacterController>();
		anim = GetComponentInChildren<Animator>();
		ui = gameObject.GetComponent<UISignal>();
		//Ininitalize UI
		ui.HpChange(health);

		// Coins are read from PlayerPrefs so the menu shop and the game share the same balance.
		coins = PlayerPrefs.GetInt("Coins");

		ui.ScoreChange(scoreToEvolution, evolutionLevel);
		ui.EvolutionLevelChanged(evolutionLevel);
		ui.CoinsChange(coins);
	}

	void SomeAds ()
	{
		Ads.ShowAd();
	}

	//Апдейт:
	void Update ()
	{
		transform.Rotate(0, CrossPlatformInputManager.GetAxis("Horizontal") * rotateSpeed, 0);	//Крутим тело в прицел
		forward = transform.TransformDirection(Vector3.forward);	//Определяем направление (вперед, джыгваторе!!!)

		isRushing = CrossPlatformInputManager.GetButton("Jump");	//Инициализируем рывок

		//Если нажата клавиша в редакторе "Е" (потому что это Эволюция)
		if (Input.GetKey("e") && !IsInvoking("Evolve"))
		{
			Invoke("Evolve", 1f);
		}

		//Изменяем анимацию
		if (isRushing)
		{
			if (anim.speed != 2f)
			{
				anim.speed = 2f;
			}
		}else
		{
			if (anim.speed != 1f)
			{
				anim.speed = 1f;
			}
		}
			

		//Если мы идем вперед
		if (CrossPlatformInputManager.GetAxis("Vertical") > 0)
		{
			curSpeed = speed * CrossPlatformInputManager.GetAxis("Vertical");	//Задаем скорость, нужна для рывка, чтобы не спешить тупо
			anim.SetFloat("runState", CrossPlatformInputManager.GetAxis("Vertical"));	//Включаем анимацию бега
			if (isRushing)
			{
				Rush();		//Если бежим в рывке, то рывок
				ui.EnergyChange(Mathf.RoundToInt(energy));
			}
		}else
		{
			curSpeed = 0f;	//бег запрещен без этих строк
			anim.SetFloat("runState", CrossPlatformInputManager.GetAxis("Vertical"));	//ставим анимацию стоимости
		}

		// SimpleMove applies gravity and expects speed in units per second, so deltaTime is not
		// needed.
		cc.SimpleMove(forward * curSpeed);	//Бежим вперед в соответсвии со скоростью

		//Если мы нажали левую клавишы мышки, значит мы типа атакуем
		if (CrossPlatformInputManager.GetButton("Fire1"))
		{
			Attacking();
		}

		//Очень редкое реген
		if (Time.frameCount % 10 == 0)
		{
			Regeneration();
		}
	}

	//Регенерация
	void Regeneration ()
	{
		// Health and energy regenerate only while no enemy is in bite range. One point every 10
		// frames is about 6 per second at 60 fps.
		if (health < 100 && !canBite)
		{
			health++;
			ui.HpChange(health);
		}
		if (energy < 100f && !canBite && !isRushing)
		{
			energy++;
			ui.EnergyChange(Mathf.RoundToInt(energy));
		}
	}

	//Атака, резонно
	void Attacking ()
	{
		//Если не атакует в данный момент
		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
		{
			//РЕБЯТА, ЕСЛИ ЧТО ТО НЕ РАБОТАЕТ - ЭТО СДЕСЬ!!!!!!
			anim.Play("Attack");
			anim.SetTrigger("Attack");	//делать атаку
			attackSound.Play();	//Звук

			if (canBite)	//Если можно укусить, и мы его не укусили, значит
				Bite ();
		}
	}

	//Рывок, резонно
	void Rush()
	{
		if (energy > 0f)
		{
			// At level 1 the rush multiplies speed by 2.0; from level 21 up the factor is 0 or
			// less.
			curSpeed *= 2.1f - (evolutionLevel / 10f);	//Бежим быстрее в рывке, 2,1 если эволюции нет, иначе меньше
			energy -= 0.1f;	//Уменьшаем энергию
		}
	}

	//Укус, резонно
	void Bite ()
	{
		print("Bite");
		if (enemy != null)
		{
			scratch.SetActive(true);

			if (!enemy.TakeDamage(damage))	//Если враг мертв, значит
			{
				scoreToEvolution--;									//Текущиий результат врагов (до эволюции) уменьшаем
				ui.ScoreChange(scoreToEvolution, evolutionLevel);		//Отображать это
				// Each kill pays as many coins as the enemy's evolution level and saves the total
				// at once.
				coins = (PlayerPrefs.GetInt("Coins")) + enemy.evolutionLevel; //Прибавляем еще денежку
				//Все отображабт
				PlayerPrefs.SetInt("Coins", coins);
				ui.CoinsChange(coins);

				// Only an exact zero triggers evolution, so the counter must drop by one per kill.
				if (scoreToEvolution == 0)	//if можно эволюционировать
				{
					Evolve ();	//Эволюция, если нет уровня на эволюцию (3 + эволюционный уровень * 3)
				}	
			}

		}else {
			print("there is no enemy in trigger, but bool is true");
		}
	}

	//Эволюция, резонно
	void Evolve ()
	{
		print("Evolve");
		evolutionLevel++;	//Новый уровень эволюции
		damage = baseDamage * evolutionLevel;	//Новый показатель урона
		health += 100;			//Новый показатель здоровья
		speed += 4f;			//Новый показатель скорости
		// Level 2 needs 6 more kills and level 3 needs 9, which matches the 3 times level that
		// UISignal.ScoreChange assumes.
		scoreToEvolution += evolutionLevel * 3;	//Новый уровень транже эволюции
		//Все отображем
		ui.EvolutionLevelChanged(evolutionLevel);
		//Снизу пример красивой анимации
		StartCoroutine(IncreaseMySize());
	}

	//Пример красивой анимации
	IEnumerator IncreaseMySize()
	{
		float size = transform.localScale.x;
		ui.EvolveMessage(true);
		// Grows 0.4 in scale over about 80 frames, one step per frame regardless of frame rate.
		while (transform.localScale.x < size + 0.4f)
		{
			transform.localScale += Vector3.one * 0.005f;
			yield return null;
		}
		ui.EvolveMessage(false);
	}

	//Получение урона, резонно
	public void TakeDamage (int d)
	{
		health -= d;	//Отнять у себя урон
		ui.HpChange(health);	//Показать
		if (health <= 0) 
		{	//Если нет здоровья - проигрываешь
			
			ui.Died();
		}
	}
}
