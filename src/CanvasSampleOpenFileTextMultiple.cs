using UnityEngine.EventSystems;
using UnityEngine.UI;

#if UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN || UNITY_STANDALONE_LINUX
using System;
using System.Collections;
using System.Collections.Generic;

using SFB;

using UnityEngine;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileTextMultiple : MonoBehaviour, IPointerDownHandler
{
    public Text output;

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    // Event sample function that allows for OpenFilePanel.
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

	private void OnClick()
	{
		string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", true);
		if (paths.Length > 0)
		{
			var paths_uri = new List<string>(paths.Length);
			for (int i = 0; i < paths.Length; ++i)
			{
				paths_uri.Add(new System.Uri(paths[i]).AbsoluteUri);
			}
			StartCoroutine(OutputRoutine(paths_uri.ToArray()));
		}
	}

	private IEnumerator OutputRoutine(string[] urlArr)
	{
		var outputText = "";
		for (var i = 0; i < urlArr.Length; ++i)
		{
			WWW loader = new WWW(urlArr[i]);
			yield return loader;
			outputText += loader.text;
		}
		output.text = outputText;
	}
}

#else
using UnityEngine;
public class CanvasSampleOpenFileTextMultiple : MonoBehaviour, IPointerDownHandler
{
    public Text output;

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
#endif
