/*
 * Sets up one volant button: it registers the label's language key, shows the icon and makes
 * clicks send "Select" with the index to the given behaviour. Remove unregisters the entry, then
 * destroys the button's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolantButton : MonoBehaviour
{
    public LanguageEntry LanguageEntryScript;

    public Image VolantIcon;

    public Button Select;


    public void Set(Sprite icon, string key, int index, MonoBehaviour behaviour)
    {
        LanguageEntryScript.key = key;
        LanguageController.Instance.AddEntry(LanguageEntryScript);
        VolantIcon.sprite = icon;


        Select.onClick.AddListener(delegate { behaviour.SendMessage("Select", index); });
    }



    public void Remove()
    {
        // The entry is removed from LanguageController before the object holding it is destroyed.
        LanguageController.Instance.RemoveEntry(LanguageEntryScript);
        Destroy(gameObject);
    }
}
