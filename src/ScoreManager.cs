/*
 * Adds points multiplied by one plus the combo, then raises the combo. Any pending ResetCombo is
 * cancelled and rescheduled 5 s later, so the combo ends after 5 s without scoring.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{

    public Text scoreText;
	public Animator anim;

    public int score;
    public int combo = 0;

    public void Add(int amount)
    {
		// With combo 2, adding 3 gives 3*(1+2) = 9 points.
		score += amount*(1+combo);
        scoreText.text = score.ToString();
		anim.SetTrigger("Add");

		IncreaseCombo();
		Invoke("ResetCombo", 5f);
    }

	public void IncreaseCombo()
	{
		combo++;
		//Praise text
		
        if (combo == 7)
		{
			Main.ui.ShowPraiseText("Fantastic!");
		}
		else if (combo == 5)
		{
			Main.ui.ShowPraiseText("Excellent!");
		}
		else if (combo == 3)
		{
			Main.ui.ShowPraiseText("Great!");
		}

		if (IsInvoking("ResetCombo"))
		{
			CancelInvoke("ResetCombo");
		}
	}

	public void ResetCombo()
	{
		Main.stat.Combo(combo);

		if (combo >= 10)
		{
			Main.ui.ShowPraiseText("Unbelievable!");
		}

		combo = 0;
	}
}
