/*
 * Fills one texture group: sets the translated header and adds a select button for each texture,
 * numbered by its position in the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGroup : MonoBehaviour
{
    public LanguageEntry Header;
    public RectTransform SelectButtonPrefab;
    public RectTransform SelectButtonParent;

    public void Set(string header, int group, Texture[] textures, bool wall)
    {
        Header.key = header;
        LanguageController.Instance.AddEntry(Header);

        for (int i = 0; i < textures.Length; i++)
        {
            RectTransform newGO = Instantiate(SelectButtonPrefab, SelectButtonParent);
            // Resets the local position and scale after instantiating under the layout parent.
            newGO.localPosition = Vector3.zero;
            newGO.localScale = Vector3.one;
            newGO.GetComponent<SelectButton>().Set(group, i, textures[i], wall);
        }
    }
}
