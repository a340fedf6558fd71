using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UISignal : MonoBehaviour
{
	public Text coins;
	public Text evoLevel;
	public Slider hp;
	public Slider energy;
	public Slider score;
	public GameObject evolve;
	public GameObject diePanel;
	bool dieOnce = true;

	public void EvolutionLevelChanged (int el)
	{
		evoLevel.text = el.ToString();
	}

	public void CoinsChange (int c)
	{
		coins.text = c.ToString();
	}

	public void HpChange (int h)
	{
		// The slider is scaled to 100 health, so health over 100 after evolution stays full.
		hp.value = h / 100f;
	}

	public void EnergyChange (int e)
	{
		energy.value = e / 100f;
	}

	public void EvolveMessage (bool b)
	{
		evolve.SetActive(b);
	}

	public void ScoreChange(float s, float el)
	{
		el *= 3f;
		// s is kills still needed, el times 3 is the batch size. With 2 of 6 left the value is
		// 0.667. A full bar is reset to 0.
		score.value = (el - s) / el;
		if (score.value == 1f)
		{
			score.value = 0;
		}
	}

	public void Died ()
	{
		// Runs only once per scene, so later damage after death does not restart the slow-down.
		if (dieOnce)
		{
			diePanel.SetActive(true);
			StartCoroutine("TimeSlowing");
			dieOnce = false;
		}
	}

	void OnDisable ()
	{
		// Leaving the scene, by the reload or a restart during the slow-down, gives back normal time.
		Time.timeScale = 1f;
	}

	IEnumerator TimeSlowing()
	{
		// Time slows down to half speed, then the level reloads after one more (scaled) second.
		while (Time.timeScale > 0.5f)
		{
			Time.timeScale -= 0.01f;
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel(Application.loadedLevel);
	}
}
