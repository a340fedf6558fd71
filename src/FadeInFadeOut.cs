/*
 * While enabled, loops the CanvasGroup alpha down to 0.3 and back up to 0.9 at about one unit per
 * second.
 */
using System.Collections;
using UnityEngine;

public class FadeInFadeOut : MonoBehaviour
{
	
	private void OnEnable()
	{
		StartCoroutine (DoFade ());
	}
	
	private IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup> ();
		while (true)
		{
			while (canvasGroup.alpha > 0.3f)
			{
				canvasGroup.alpha -= Time.deltaTime;
				yield return null;
			}
			
			while (canvasGroup.alpha < 0.9f)
			{
				canvasGroup.alpha += Time.deltaTime;
				yield return null;
			}
		}
	}
}
