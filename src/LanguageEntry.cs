/*
 * Connects a Text to LanguageController. The controller calls Set with the translation for key.
 * Set puts the translation into inlineString at each '#' when one is given, and when resize is on
 * it widens the Text to its preferred width and resizes ElementToResize around it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageEntry : MonoBehaviour
{
    public string key;
    public string inlineString;
    public bool resize;
    public RectTransform ElementToResize;
    public Vector2 Offset;
    private Text lngText;

    public void Init(string newKey)
    {
        key = newKey;
    }

    public void Set(string newText)
    {
        if (lngText == null) lngText = GetComponent<Text>();
        if (string.IsNullOrEmpty(inlineString))
        {
            lngText.text = newText;
        }
        else
        {
            // Every '#' is replaced, so inlineString "# (m)" with "Width" shows "Width (m)".
            lngText.text = inlineString.Replace("#", newText);
        }

        if(resize)
        {
            Resize();
        }
    }

    private void Resize()
    {
        lngText.horizontalOverflow = HorizontalWrapMode.Overflow;
        float textWidth = lngText.preferredWidth;
        RectTransform textRect = lngText.rectTransform;
        textRect.sizeDelta = new Vector2(textWidth, textRect.sizeDelta.y);

        // Width is Offset.x + Offset.y + |text x position| + text width, so 10+10+20+100 gives
        // 140; the height is kept.
        ElementToResize.sizeDelta = new Vector2(Offset.x + Offset.y + Mathf.Abs(textRect.anchoredPosition.x) + textRect.sizeDelta.x, ElementToResize.sizeDelta.y);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ElementToResize);
    }
}
