/*
 * Picture button that shows an icon and a translated label, with a selector object that marks it
 * as chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureButton : MonoBehaviour
{
    public GameObject Selector;
    public Image Icon;
    public LanguageEntry Label;
    public UnityEngine.UI.Button MainButton;

    public void Set(Sprite icon, string key)
    {
        Icon.sprite = icon;
        Label.key = key;
    }

    public void Switch(bool isOn)
    {
        Selector.SetActive(isOn);
    }

}
