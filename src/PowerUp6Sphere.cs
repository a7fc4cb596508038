/*
 * Slows time scale in 0.1 steps until it reaches 0.3 or less. It then sphere-casts eight times
 * against the Cell layer with a radius growing by one, collecting the gems hit. Time speeds up by
 * 0.2 per step and is reset to 1 at the end.
 */
using System.Collections;
using UnityEngine;

public class PowerUp6Sphere : MonoBehaviour {

	public float expandInterval;
	public float initRadius;

	public void Start()
	{
		StartCoroutine(Expand());
	}

	public IEnumerator Expand()
	{
		while (Time.timeScale > 0.3f)
		{
			Time.timeScale -= 0.1f;
			yield return null;
		}

		for (int i = 0; i < 8; i++)
		{
			Main.input.Lock();

			yield return new WaitForSeconds(expandInterval);
			Debug.DrawRay(transform.position, Vector3.up * (initRadius + i), Color.red);

			RaycastHit[] hits = Physics.SphereCastAll (transform.position, initRadius + i, Vector3.forward, 10f, LayerMask.GetMask("Cell"));

			for (int j = 0; j < hits.Length; j++)
			{
				Cell c = hits[j].transform.GetComponent<Cell>();
				if (c != null)
				{
					if (Main.lb.Collect(c.x, c.y))
					{
						Main.cameraAnim.SetTrigger("Shake");
						// Same trick as the debris: the decrement offsets Add's combo increment.
						Main.score.combo--;
						Main.score.Add(1);
						Main.vb.InstantiateScoreText(c.x, c.y, Main.score.combo);
					}
				}
			}

			Time.timeScale += 0.2f;
		}

		Time.timeScale = 1f;
	}
}
