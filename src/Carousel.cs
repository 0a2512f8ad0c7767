/*
 * Auto-plays a horizontal panel carousel by tweening a ScrollRect's normalized position, with one
 * toggle per panel acting as a page dot. StartCarousel snaps to panel 0 and starts ScrollCo, which
 * restarts itself after each step. Content holds one more panel than there are dots, used to wrap
 * from the end back to the start. The first drag (StartDrag) ends auto-play for good and hands
 * control to SimpleScrollSnap.
 */
using DanielLochner.Assets.SimpleScrollSnap;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Carousel : MonoBehaviour
{
    public SimpleScrollSnap ScrollSnap;
	public ScrollRect Scroller;
	public RectTransform Content;
	public AnimationCurve Curve;
	public Toggle[] Dots;
	public float delay = 2;

	int actualPanel;
	float horizontalDelta;

	/// <summary>
	/// Both scrollers stay disabled so only this script positions the content until a drag. For 4
	/// dots, horizontalDelta is 0.25 and panel 2 sits at 0.5.
	/// </summary>
	void Awake()
	{
		Scroller.enabled = false;
		ScrollSnap.enabled = false;
		horizontalDelta = 1 / (float)Dots.Length;
	}

	public void StartCarousel()
	{
		actualPanel = 0;
		Skip(actualPanel);
		StartCoroutine("ScrollCo");
	}

	IEnumerator ScrollCo()
	{
		yield return new WaitForSeconds(delay);
		int newPanel = actualPanel + 1;
		if (newPanel > Dots.Length) newPanel = 0;

		float startPos = Scroller.horizontalNormalizedPosition;
		float targetPos = horizontalDelta * newPanel;

		if (newPanel > 0) // traditional move to next panel
		{
			float t = 0;
			// t grows by real frame time, so each move lasts about one second whatever delay is.
			while (t <= 1f)
			{
				Scroller.horizontalNormalizedPosition = Mathf.Lerp(startPos, targetPos, Curve.Evaluate(t));

				t += Time.deltaTime;
				// Past the midpoint the incoming panel counts as current, so a drag mid-move
				// starts the snap there.
				if(t > .5f)
					actualPanel = newPanel;
				
				yield return new WaitForEndOfFrame();
			}
		}

		for(int a=0; a<Dots.Length; a++)
			Dots[a].isOn = false;
		
		if(newPanel < Dots.Length)
		{
			Dots[newPanel].isOn = true; // correct the values, just in case
			Scroller.horizontalNormalizedPosition = targetPos; // correct the values, just in case
		}
		else // special Fix for restart the carousel
		{
			Dots[0].isOn = true;
			Scroller.horizontalNormalizedPosition = 0;
			actualPanel = 0;
		}

		StartCoroutine("ScrollCo");
	}

	/// <summary>
	/// position must be a valid dot index, 0 to Dots.Length - 1.
	/// </summary>
	public void Skip(int position)
	{
		Scroller.horizontalNormalizedPosition = horizontalDelta * position;

		for(int a=0; a<Dots.Length; a++)
			Dots[a].isOn = false;
		
		Dots[position].isOn = true;
	}

	public void StartDrag()
	{
		// The last child is the extra wrap panel; its width is taken off Content and its language
		// entries are unregistered before it is destroyed.
		StopAllCoroutines();
		Scroller.enabled = true;
		GameObject temp = Content.GetChild(Content.childCount - 1).gameObject;
		Content.sizeDelta -= Vector2.right * temp.GetComponent<RectTransform>().sizeDelta.x;

		LanguageEntry[] tempEntries = temp.GetComponentsInChildren<LanguageEntry>();
        LanguageController.Instance.RemoveEntries(tempEntries);

        DestroyImmediate(temp);
        ScrollSnap.startingPanel = actualPanel;
        ScrollSnap.enabled = true;
        this.enabled = false;
	}
}
