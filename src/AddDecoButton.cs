/*
 * Binds one decoration slot to its button: shows the slot's icon, adds that decoration when
 * clicked, and registers a translatable label keyed by the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddDecoButton : MonoBehaviour {
    public LanguageEntry languageEntry;
    public RawImage Icon;
    public Button Select;

    public void Set(int index) {
        Icon.texture = MyHomeController.Instance.DecoIcons[index];
        Select.onClick.AddListener(() => MyHomeController.Instance.AddDeco(index));

        languageEntry.key = MyHomeController.Instance.DecoObjects[index].name;
        LanguageController.Instance.AddEntry(languageEntry);
    }
}
