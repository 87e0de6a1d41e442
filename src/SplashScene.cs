/*
 * Splash screen that picks a Russian or English preview image from the system language. It also
 * loads a localization text asset named after that language, and moves to scene index 1 after
 * three seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashScene : MonoBehaviour
{
    public Image img;
    public Sprite enPreview, ruPreview;

    private TextAsset newbyLanguage;

    // Use this for initialization
    void Start()
    {   
        newbyLanguage = Resources.Load("Localization/" + DetectLanguage()) as TextAsset;
        if(DetectLanguage() == "Russian" || DetectLanguage() == "Ukrainian") {
            img.sprite = ruPreview;
        } else {
            img.sprite = enPreview;
        }

        StartCoroutine(Delay());
    }
    public string DetectLanguage()
    {
        // The language name is the enum value's text, such as Russian.
        return Application.systemLanguage.ToString();
    }
    private System.Collections.IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);
        Application.LoadLevel(1);
    }
}
