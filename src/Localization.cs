/*
 * Gives each text object an array of per-language strings and switches every active one at once.
 * Setting CurrentLang stores the index and calls TranslateAll, which finds each Localization
 * component and swaps its text and font. GetText separately serves a few fixed messages by key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
	public Text text;

	/// <summary>
	/// Writing this field directly changes the index without retranslating anything.
	/// </summary>
	public static int currentLang;

    [Multiline(3)]
    public string[] str = new string[2];

    /// <summary>
    /// In the editor, the Text's current content is copied into slot 0, so that slot follows
    /// whatever is typed into the Text.
    /// </summary>
    public void OnValidate()
    {
        if (text != null)
        {
            str[0] = text.text;
        }
    }

    /// <summary>
    /// lang indexes both str and UiManager.fonts, so each needs an entry for every language used.
    /// </summary>
    public void Translate(int lang)
    {
        text.text = str[lang];

        text.font = FindObjectOfType<UiManager>().fonts[lang];
    }

    public static int CurrentLang
    {
        get
        {
            return currentLang;
        }

        set
        {
            currentLang = value;

            TranslateAll();
        }
    }

	public static void TranslateAll()
	{
        Localization[] objs = FindObjectsOfType<Localization>();

        //Translate every texts in game
        for(int i = 0; i < objs.Length; i++)
        {
            objs[i].Translate(currentLang);
        }		
    }

    public static string GetText(string key, int lang)
    {
        if(key == "recordStart")
        {
            if(lang == 0)
            {
                return "You're recording, tap the REC icon to stop.";
            }
            else if(lang == 1)
            {
                return "Đang quay replay, nhấn nút REC để dừng lại.";
            }
        }
        else if(key == "recordStop")
        {
            if(lang == 0)
            {
                return "Recording stopped.";
            }
            else if(lang == 1)
            {
                return "Đã dừng quay replay.";
            }
        }
        else if(key == "shareSuccess")
        {
            if(lang == 0)
            {
                return "Your replay has been successfully shared!";
            }
            else if(lang == 1)
            {
                return "Replay của bạn đã được chia sẻ thành công!";
            }
        }
        else if(key == "earnStar")
        {
            if(lang == 0)
            {
                return "You've earned 1 star!";
            }
            else if(lang == 1)
            {
                return "Bạn nhận được 1 sao!";
            }
        }

        // Unknown keys, and languages other than 0 and 1, return an empty string.
        return string.Empty;
    }
}
