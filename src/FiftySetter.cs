/*
 * Lays out a row of elements across a width. It clamps the element count to what 700 to 1000 mm
 * elements allow. It then splits the width left by fixed-width elements equally among the
 * auto-width ones, and places each active element along z after the previous one's width.
 */
using UnityEngine;

public class FiftySetter : MonoBehaviour
{
    private const int minElementWidth = 700;
    private const int maxElementWidth = 1000;

    private const float elementWidth = 0.02f;

    public FiftyElement[] Elements;

    public Transform thisTransform;

    public void Set(WFifty fifty, int pos, int system, int part, int width, int heightFront, Vector3 startPosition)
    {
        float offset = 0f;
        // pos 1 shifts the row along x by one element thickness.
        if(pos == 1)
        {
            offset = elementWidth;
        }
        thisTransform.localPosition = new Vector3(startPosition.x + offset, startPosition.y, startPosition.z);

        int count = fifty.count.vector.z;

        // Width 2500 allows (2499 / 1000) + 1 = 3 up to (2499 / 700) + 1 = 4 elements.
        fifty.count.vector.x = (width - 1) / maxElementWidth + 1;
        fifty.count.vector.y = (width - 1) / minElementWidth + 1;

        count = Mathf.Clamp(count, fifty.count.vector.x, fifty.count.vector.y);
        fifty.count.vector.z = count;

        int autoCount = 0;
        int fixedWidth = 0;
        for (int i = 0; i < count; i++)
        {
            fifty.elements[i].width.vector.x = minElementWidth;
            fifty.elements[i].width.vector.y = maxElementWidth;
            if (fifty.elements[i].autoWidth) autoCount++;
            else fixedWidth += fifty.elements[i].width.vector.z;
        }

        // Width 2500 with one fixed 900 element and two auto elements gives each auto element 800;
        // Max keeps the divisor at least 1 when none are auto.
        int eWidth = (width - fixedWidth) / Mathf.Max(autoCount, 1);
        int zPos = 0;

        // Elements past count are hidden, and fifty.elements needs at least count entries.
        for (int i = 0; i < Elements.Length; i++)
        {
            if(i < count)
            {
                if (fifty.elements[i].autoWidth) fifty.elements[i].width.vector.z = eWidth;
                Elements[i].gameObject.SetActive(true);
                Elements[i].Init(system, part, i);
                Elements[i].Set(fifty.elements[i], fifty.elements[i].width.vector.z, heightFront, zPos);
                zPos += fifty.elements[i].width.vector.z;
            }
            else
            {
                Elements[i].gameObject.SetActive(false);
            }
        }
    }

    public void ClickMe(bool isOn)
    {
        for (int i = 0; i < Elements.Length; i++)
        {
            Elements[i].ClickTarget.SetActive(isOn);
        }
    }

    public void Highlight(bool isOn, bool all)
    {
        if (all)
        {
            for (int i = 0; i < Elements.Length; i++)
            {
                Elements[i].Highlight(isOn);
            }
            return;
        }
        Elements[0].Highlight(isOn);
    }

    public void Highlight(int index)
    {
        Elements[index].Highlight(true);
    }
}
