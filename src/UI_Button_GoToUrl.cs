/*
 * Makes the button open its target URL when clicked and store 1 under the ReviveButtonPressed
 * preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Button_GoToUrl : MonoBehaviour
{
    public string targetUrl;
		
	void Start ()
	{
		gameObject.GetComponent<Button> ().onClick.AddListener (() => {
			Application.OpenURL(targetUrl);

            PlayerPrefs.SetInt("ReviveButtonPressed", 1);
		});
	}
}
