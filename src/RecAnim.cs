/*
 * Blinks the image while play is true: with interval 1, it is visible for 0.85 s and hidden for
 * 0.1 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RecAnim : MonoBehaviour
{
	public float interval;
	public Image img;
	public bool play = true;

	public void Start()
	{
		StartCoroutine(Play());
	}

	public IEnumerator Play()
	{
		while (play)
		{
			img.enabled = true;
			yield return new WaitForSeconds(85f*interval/100f);
			img.enabled = false;
			yield return new WaitForSeconds(10f*interval/100f);
			img.enabled = true;
		}
	}
}
