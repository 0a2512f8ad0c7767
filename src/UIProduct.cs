/*
 * Shows one product row with its name, icon and 1-based number. The name can also be registered as
 * a language key. The button sends "SelectProduct" with the zero-based index to the given
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProduct : MonoBehaviour //SLOUZI PRO ZOBRAZOVANI TYPOVYCH PRODUKTU / ZADEK A PRODUKTY
{
    public LanguageEntry languageEntry;

    public Text Name;

    public Image Icon;

    public Text Index;

    public Button Select;

    public void Set(string name, Sprite icon, int index, MonoBehaviour behaviour, bool lng)
    {
        Name.text = name;
        Icon.sprite = icon;
        // The label is one more than the index, so index 0 is shown as "1".
        Index.text = (index + 1).ToString();

        if(lng)
        {
            languageEntry.key = name;
            LanguageController.Instance.AddEntry(languageEntry);
        }



        // The listener captures this call's index, and each call to Set adds another listener
        // alongside any earlier ones.
        Select.onClick.AddListener(delegate { behaviour.SendMessage("SelectProduct", index); });
    }
}
