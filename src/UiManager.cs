/*
 * Drives the game's UI: best and star labels, praise popups, a timed message bar, a screen flash,
 * and named panels looked up through PanelDictionary. Showing a panel locks Main.input and hides
 * the shared buttons, and hiding it unlocks input and brings the buttons back. "HowToPlayInShort"
 * is exempt from the button change in both directions.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

[System.Serializable]
public class PanelDictionary
{
    public PanelController[] panels;
    /// <summary>
    /// Searches the array in order by panelName and returns the first match, or null when no panel
    /// has that name. ShowPanel and HidePanel call a member on the result directly, so every name
    /// passed to them must exist.
    /// </summary>
    public PanelController this[string name] {
        get
        {
            for (int i=0;i<panels.Length;i++)
            {
                if (panels[i].panelName == name)
                    return panels[i];
            }
            return null;
        }
    }
}

public class UiManager : MonoBehaviour
{
    public Font[] fonts;
    // Gameplay
    public Text bestText;
    public Text starText;
    public GameObject newRecordBadge;
    public Text praiseText;
    public GameObject praiseTextEffect;
    public Text messageText;
    public Animator messageBarAnim;
    public GameObject flashScreen;
    public Button[] buttons;
    public Animator[] buttonAnim;
    public ButtonGroup buttonGroup;
    public PanelDictionary panel;
    

    // Best label
    public void ShowBest()
    {
        bestText.text = Main.data.GetBest().ToString();
    }
    // New record badge
    public void ShowNewRecordBadge()
    {
        // The badge is activated before its trigger is set, because an Animator on an inactive
        // object does not play.
        newRecordBadge.SetActive(true);
        newRecordBadge.GetComponent<Animator>().SetTrigger("Show");
    }

    // Setting star label
    public void UpdateStar(int star)
    {
        starText.text = star.ToString();
        
    }
    // PRAISE WORD SHOW UP ANIMATION
    public void ShowPraiseText(string content)
    {
        // Instantiate Effect
        Instantiate(praiseTextEffect, new Vector3(3f, 3f), Quaternion.identity);
        // Instantiate Text
        GameObject textGO = Instantiate(praiseText.gameObject, new Vector3(0, -120), Quaternion.identity);
        textGO.GetComponent<Text>().text = content;
        // Passing false keeps local coordinates, so the clone's (0, -120) becomes its position
        // relative to the UI canvas rather than a world point.
        textGO.transform.SetParent(Main.uiCanvas.transform, false);
    }
    
    public IEnumerator DisablePraiseTextEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
        praiseTextEffect.SetActive(false);
    }
    // PANEL ANIMATION

  public void ShowPanel(string name)
    {
        // Once the game is over no panel opens, and input and buttons are left as they are.
        if (Main.isGameOver) return;

        if (Main.input != null)
            Main.input.Lock();
        // Only "HowToPlayInShort" keeps the buttons visible and input usable. Every other panel
        // hides the buttons and leaves input locked until HidePanel.
        if (name != "HowToPlayInShort")
        {
            HideButtons();
        }
        else if (Main.input != null) Main.input.Unlock();   // Tukhi show "How to play" -> Unlock()
        panel[name].Show();
        if (name == "SaveMe")
        {
            panel["SaveMe"].GetComponent<CountDownAndDissmiss>().Run();
            // Note, beacsu khi xuất hiện thì CDAD panel mới kích hoạt trên đó chạy
            // nên thoi gian nhìn không đúng với thời gian chạy thực sự. Nên ở đây ta chạy ngay từ đầu, lúc chưa xuất hiện
        }
        if (name == "SaveMeWithStar")
        {
            panel["SaveMeWithStar"].GetComponent<CountDownAndDissmiss>().Run();
        }
    }

    public void HidePanel(string name)
    {

        if (Main.input != null)
            Main.input.Unlock();
        if (name != "HowToPlayInShort")
            ShowButtons();
        panel[name].Hide();
    }
    
    // BUTTON ANIMATION

    public void ShowButtons()
    {
        foreach(Button button in buttons)
        {
            button.interactable = true;
        }
        foreach(Animator anim in buttonAnim)
        {
            // The trigger is set only when layer 0 is not already in the "Show" state, so a
            // repeated call does not queue a second animation.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Show"))
                anim.SetTrigger("Show");
        }
    }

    public void HideButtons()
    {
        if(buttonGroup != null)
        {
            buttonGroup.Collapse(false);
            buttonGroup.CancelAutoCollapse();
        }
        foreach (Button button in buttons)
        {
            button.interactable = false;
        }
        foreach (Animator anim in buttonAnim)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Hide"))
                anim.SetTrigger("Hide");
        }
    }

    // Flash screen impact effect
    public void Flash()
    {
        flashScreen.GetComponent<Animator>().SetTrigger("Flash");
    }

    public void ShowMessage(string content, bool autoDissmiss = true)
    {
        messageText.text = content;
        messageBarAnim.SetTrigger("Show");
        // With autoDissmiss left true the bar hides 2 seconds later. Passing false keeps it shown
        // until something else triggers Hide.
        if(autoDissmiss)
            StartCoroutine(HideMessage(2f));
    }

    public IEnumerator HideMessage(float delay)
    {
        yield return new WaitForSeconds(delay);
        messageBarAnim.SetTrigger("Hide");
    }
}
