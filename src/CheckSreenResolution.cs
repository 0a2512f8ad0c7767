/*
 * On desktop builds only, watches the window size and, one frame end after a change, refreshes
 * language texts and the menu slider layout.
 */
using System.Collections;
using UnityEngine;

public class CheckSreenResolution : MonoBehaviour
{
    public MenuSlider MenuSliderScript;
	int screenX;
	int screenY;
	
	void Start () 
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			Destroy(this);

		screenX = Screen.width;
		screenY = Screen.height;
	}
	
	void Update ()
	{
		if(screenX != Screen.width || screenY != Screen.height)
		{
			StartCoroutine("WaitAndRefresh");
			// The new size is recorded at once, so each change starts one refresh.
			screenX = Screen.width;
			screenY = Screen.height;
		}
	}

	IEnumerator WaitAndRefresh()
	{
		yield return new WaitForEndOfFrame();
		LanguageController.Instance.Refresh();
        MenuSliderScript.SetFixed();
	}
}
