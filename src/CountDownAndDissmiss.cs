/*
 * Shows a countdown from time, one number per second, then hides its panel and ends the game. Stop
 * cancels it through the stored coroutine handle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CountDownAndDissmiss : MonoBehaviour
{
    public PanelController panelController;

    public int time;

    public Text timeText;

    public Animator timeAnim;

    Coroutine countDown;

    // Use this for initialization
    public void Awake()
    {
        
    }

    public void Run()
    {
        countDown = StartCoroutine(CountDown());
    }

    public IEnumerator CountDown()
    {
        int t = time;

        // A do-while, so time 3 shows 3, 2 and 1 and finishes after three seconds, while 0 or less
        // still shows once.
        do
        {
            timeText.text = t.ToString();

            timeAnim.SetTrigger("Add");

            yield return new WaitForSeconds(1);
            t--;
        }while(t > 0);

        Dissmiss();
    }

    public void Dissmiss()
    {
        Main.ui.HidePanel(panelController.panelName);
        Main.GameOver();
    }

    public void Stop()
    {
        StopCoroutine(countDown);
    }
}
