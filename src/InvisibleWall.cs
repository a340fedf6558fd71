/*
 * Any collider entering this trigger makes the tagged player take 9999 damage.
 */
using UnityEngine;

public class InvisibleWall : MonoBehaviour
{
	PlayerController pc;

	void Start ()
	{
		pc = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
	}

	void OnTriggerEnter (Collider other)
	{
		pc.TakeDamage(9999);	//Sorry
	}
}
