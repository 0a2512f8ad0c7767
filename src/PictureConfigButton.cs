/*
 * Sets up a picture button from a texture and either a translation key or a fixed label, then
 * shows it unselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureConfigButton : MonoBehaviour
{
    public LanguageEntry languageEntry;
    public Text[] Labels;
    public RawImage Icon;
    public AspectRatioFitter Fitter;
    public Button MainButton;
    public GameObject Selector;

    public RawImage Set(Texture2D icon, string key, string label = null)
    {
        if (!string.IsNullOrEmpty(key))
        {
            // With a key, the language entry is registered with the controller so it writes the
            // translated text.
            languageEntry.enabled = true;
            languageEntry.key = key;
            LanguageController.Instance.AddEntry(languageEntry);
        }
        else
        {
            for (int i = 0; i < Labels.Length; i++)
            {
                Labels[i].text = label;
            }
            // Without a key, every label gets the literal text and the entry is turned off so it
            // cannot overwrite it.
            languageEntry.enabled = false;
        }
        Icon.texture = icon;
        // The float cast avoids integer division: a 200 by 100 texture gives 2, not a truncated
        // value.
        Fitter.aspectRatio = (float)icon.width / icon.height;
        SelectMe(false);
        return Icon;
    }

    public void SelectMe(bool isOn)
    {
        Selector.SetActive(isOn);
    }
}
