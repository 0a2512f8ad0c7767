/*
 * Lays out sliding glass panes for one system, together with their rails, side height bars and top
 * bar. Without stulp each pane has its own rail, stepped back by railOffset. With stulp the count
 * is made even and the panes pair up from both ends, so half as many rails are needed. Systems 0
 * and 1 store the rail depth they add in UbeController, and systems 2 and 4 read both values to
 * widen themselves. Systems 0 and 1 must therefore be set before 2 and 4 in the same pass.
 */
using UnityEngine;

public class SeventeenSetter : MonoBehaviour
{
    private const float railOffset = 0.02f;
    private const float outerRailOffset = 0.005f;
    private const float frontOffset = 0.012f;
    private const float glassZOffset = 0.02f;
    public UbeElement[] wstGlasses;
    public Transform leftHeightBar;
    public Transform rightHeightBar;

    public Transform AllRails;
    public Transform Outer;
    public GameObject[] Rails;

    public Transform Top;
    public Transform thisTransform;

    public void Set(WSevenTeen sevenTeen, int system, int pos, float width, float height, Vector3 startPosition, bool useLeftBar, bool useRightBar)
    {
        int count = sevenTeen.count.vector.z;
        int railCount = 0;
        float offset = 0f;
        // With stulp an odd count is rounded up, so 3 becomes 4 panes on 2 rails; without stulp
        // the offset is the total rail depth, -0.02 per pane.
        if (sevenTeen.useStulp.selected)
        {
            if(count % 2 != 0)
            {
                count++;
            }
            railCount = count / 2;
        }
        else
        {
            offset = -railOffset * count;
        }
        bool counterOffsetBeforeOnUpdate = false;
        switch (system)
        {
            case 0:
                UbeController.Instance.seventeenRailOffsetLeft = offset;
                break;
            case 1:
                UbeController.Instance.seventeenRailOffsetRight = offset;
                break;
            case 2:
                width += UbeController.Instance.seventeenRailOffsetLeft + UbeController.Instance.seventeenRailOffsetRight;
                startPosition -= Vector3.forward * UbeController.Instance.seventeenRailOffsetLeft;
                // Only at pos 0 with the matching bar shown do both end panes lose railOffset of
                // width, and the first pane also moves by railOffset.
                counterOffsetBeforeOnUpdate = pos == 0 & useLeftBar;
                break;
            case 4:
                width += UbeController.Instance.seventeenRailOffsetLeft + UbeController.Instance.seventeenRailOffsetRight;
                counterOffsetBeforeOnUpdate = pos == 0 & useRightBar;
                break;
        }

        thisTransform.localPosition = startPosition;
        float glassWidth = width / count;

        for (int i = 0; i < wstGlasses.Length; i++)
        {
            float xOffset = 0f;
            float widthOffset = 0f;
            if (!sevenTeen.useStulp.selected)
            {
                if (i < count)
                {
                    if (counterOffsetBeforeOnUpdate)
                    {
                        if (i == 0)
                        {
                            xOffset = railOffset;
                            widthOffset = railOffset;
                        }
                        else if (i == count - 1)
                        {
                            xOffset = 0f;
                            widthOffset = railOffset;
                        }
                    }
                    wstGlasses[i].gameObject.SetActive(true);
                    // Without stulp pane i sits at depth -railOffset * i and at x = glassWidth *
                    // i.
                    wstGlasses[i].Set(glassWidth - widthOffset, height, -railOffset * i, glassWidth * i + xOffset, false, i == count - 1, i < (count - 1));
                }
                else
                {
                    wstGlasses[i].gameObject.SetActive(false);
                }
            }
            else
            {
                if (i < count)
                {
                    wstGlasses[i].gameObject.SetActive(true);
                    if (counterOffsetBeforeOnUpdate)
                    {
                        if (i == 0)
                        {
                            xOffset = railOffset;
                            widthOffset = railOffset;
                        }
                        else if (i == count - 1)
                        {
                            xOffset = 0f;
                            widthOffset = railOffset;
                        }
                    }
                    // With stulp the first railCount panes step back as i grows, and the rest
                    // mirror them at -railOffset * (count - i - 1). With count 4 the depths are 0,
                    // -0.02, -0.02, 0, so panes i and count - 1 - i share a rail.
                    if (i < railCount)
                    {
                        wstGlasses[i].Set(glassWidth - widthOffset, height, -railOffset * i, glassWidth * i + xOffset, false, i == railCount - 1, i < (railCount - 1));
                    }
                    else
                    {
                        wstGlasses[i].Set(glassWidth - widthOffset, height, -railOffset * (count - i - 1), glassWidth * i + xOffset, i == railCount, false, i < (railCount - 1));
                    }
                }
                else
                {
                    wstGlasses[i].gameObject.SetActive(false);
                }
            }
        }

        // The rails stretch along z to the full width.
        AllRails.localScale = new Vector3(AllRails.localScale.x, AllRails.localScale.y, width);
        int useCount = 0;
        if (sevenTeen.useStulp.selected)
        {
            useCount = railCount;
        }
        else
        {
            useCount = count;
        }
        for(int i = 0; i < Rails.Length; i++)
        {
            if(i < useCount)
            {
                Rails[i].SetActive(true);
            }
            else
            {
                Rails[i].SetActive(false);
            }
        }
        // The outer piece moves back by the total rail depth.
        Outer.localPosition = new Vector3(useCount * -railOffset, Outer.localPosition.y, Outer.localPosition.z);

        // hb is the bar depth, one railOffset per rail plus 0.01, so 2 rails give 0.05.
        float hb = useCount * railOffset + 0.01f;
        float bOff = frontOffset;
        // pos 1 shifts the whole system right past its rails plus outerRailOffset and hides both
        // height bars; pos 0 raises the bars and the top by frontOffset.
        if (pos == 1)
        {
            thisTransform.localPosition += Vector3.right * (useCount * railOffset + outerRailOffset);
            leftHeightBar.gameObject.SetActive(false);
            rightHeightBar.gameObject.SetActive(false);
        }
        else
        {
            if (pos == 0)
            {
                height += frontOffset;
            }
            if (useLeftBar)
            {
                leftHeightBar.gameObject.SetActive(true);
                leftHeightBar.localScale = new Vector3(hb, height, leftHeightBar.localScale.z);
                leftHeightBar.localPosition = new Vector3(leftHeightBar.localPosition.x, leftHeightBar.localPosition.y, bOff);
            }
            else
            {
                leftHeightBar.gameObject.SetActive(false);
            }
            if (useRightBar)
            {
                rightHeightBar.gameObject.SetActive(true);
                rightHeightBar.localScale = new Vector3(hb, height, rightHeightBar.localScale.z);
                // The right bar sits bOff in from the far end of the width.
                rightHeightBar.localPosition = new Vector3(rightHeightBar.localPosition.x, rightHeightBar.localPosition.y, width - bOff);
            }
            else
            {
                rightHeightBar.gameObject.SetActive(false);
            }
            
        }

        // The top spans the width less bOff at each end, at the possibly raised height.
        Top.localPosition = new Vector3(Top.localPosition.x, height, bOff);
        Top.localScale = new Vector3(hb, Top.localScale.y, width - bOff * 2f);

        
    }
}
