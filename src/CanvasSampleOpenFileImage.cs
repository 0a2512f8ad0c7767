using UnityEngine.EventSystems;
using UnityEngine.UI;

#if UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN || UNITY_STANDALONE_LINUX
using System;
using System.Collections;

using SFB;

using UnityEngine;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileImage : MonoBehaviour, IPointerDownHandler
{
    public RawImage output;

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
		string[] paths = StandaloneFileBrowser.OpenFilePanel("Title", "", ".png", false);
		if (paths.Length > 0)
		{
			StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
		}
	}

	private IEnumerator OutputRoutine(string url)
	{
		var loader = new WWW(url);
		yield return loader;
		output.texture = loader.texture;
	}
}

#else
using UnityEngine;
public class CanvasSampleOpenFileImage : MonoBehaviour, IPointerDownHandler
{
    public RawImage output;

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
#endif
