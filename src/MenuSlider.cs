/*
 * Slides a menu panel horizontally between x 0 and x 550 and keeps a camera's viewport at full
 * screen. Start snaps the panel to one end. Slide toggles the target and animates toward it, and
 * the animation ends in SetFixed. The isMax flag and targetX are the state these calls share:
 * isMax is true when the panel is at or heading to 550.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSlider : MonoBehaviour
{
    public Camera Eye;
    public RectTransform RightMenu;
    public AnimationCurve Curve;
    public float speed = 2;
    public bool openOnStart;
    /// <summary>
    /// True when the panel sits at, or is sliding toward, maxX; Slide reads it to pick the opposite
    /// end.
    /// </summary>
    private bool isMax = false;
    private const float maxX = 550f;
    private float targetX;

	private void Start() 
    {
        // Normalized viewport rect covering the whole screen.
        Eye.rect = new Rect(0,0,1,1);
        if (openOnStart)
        {
            Open();
        }
        else
        {
            Close();
        }
	}
	
    public void Slide()
    {
        // Stopping by name works only because the coroutine is started by name below; this cancels
        // a slide still running so two loops never fight over the position.
        StopCoroutine("SlideCo");
        if (isMax)
        {
            targetX = 0;
            isMax = false;
        }
        else
        {
            targetX = maxX;
            isMax = true;
        }
        StartCoroutine("SlideCo");
    }

    public void Open()
    {
        isMax = false;
        // Snaps without animation; isMax false means the next Slide heads to maxX.
        RightMenu.anchoredPosition = new Vector2(0, RightMenu.anchoredPosition.y);
    }

    public void Close()
    {
        isMax = true;
        RightMenu.anchoredPosition = new Vector2(maxX, RightMenu.anchoredPosition.y);
        Eye.rect = new Rect(0, 0, 1, 1);
    }

    private IEnumerator SlideCo()
    {
        // The start point comes from the current x, so a slide reversed halfway resumes there: x
        // 275 gives t 0.5.
        float pos = RightMenu.anchoredPosition.x;
        float t = pos / maxX;
        if (targetX > 0)
        {
            while (t <= 1)
            {
                float lerp = Mathf.Lerp(0, maxX, Curve.Evaluate(t));
                RightMenu.anchoredPosition = new Vector2(lerp, RightMenu.anchoredPosition.y);
                // With speed 2, t covers 0 to 1 in about half a second.
                t += Time.deltaTime * speed;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (t >= 0)
            {
                float lerp = Mathf.Lerp(0, maxX, Curve.Evaluate(t));
                RightMenu.anchoredPosition = new Vector2(lerp, RightMenu.anchoredPosition.y);
                t -= Time.deltaTime * speed;
                yield return new WaitForEndOfFrame();
            }
        }
        // The loop stops with t just past 0 or 1, so the last position written is short of the
        // end; SetFixed snaps it exactly.
        SetFixed();
    }

    public void SetFixed()
    {
        Eye.rect = new Rect(0, 0, 1, 1);

        RightMenu.anchoredPosition = new Vector2(targetX, RightMenu.anchoredPosition.y);
    }

    private Rect _GetCameraRect(RectTransform uiRect)
    {
        Vector3[] uiCorners = new Vector3[4]; // Array to hold UI corners (bottom left, top left, top right, bottom right)
        uiRect.GetWorldCorners(uiCorners);

        float startX = (0 - (Screen.width - uiCorners[0].x) / Screen.width) * 0.5f;
        return new Rect(startX, 0, 1, 1);
    }
}
