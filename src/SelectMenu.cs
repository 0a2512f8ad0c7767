/*
 * Rebuilds a texture menu. It sets the header, removes the old groups, adds one SelectGroup per
 * texture group, and sizes each group and the whole content for two buttons per row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMenu : MonoBehaviour
{
    public LanguageEntry Header;
    public RectTransform GroupPrefab;
    public RectTransform ContentParent;

    public void Set(string header, TextureGroup[] textureGroups, bool wall)
    {
        Header.key = header;
        LanguageController.Instance.AddEntry(Header);

        // Clears the previous groups so calling Set again does not stack them.
        for (int i = ContentParent.childCount-1; i >= 0; i--)
        {
            Destroy(ContentParent.GetChild(i).gameObject);
        }

        int groupCount = textureGroups.Length;
        // Starts the total with the layout spacing once per group.
        float total = ContentParent.GetComponent<VerticalLayoutGroup>().spacing * groupCount;

        for (int i = 0; i < groupCount; i++)
        {
            RectTransform newGO = Instantiate(GroupPrefab, ContentParent);
            newGO.localPosition = Vector3.zero;
            newGO.localScale = Vector3.one;

            int buttonCount = textureGroups[i].textures.Length;
            float newHeight = 0;
            newGO.GetComponent<SelectGroup>().Set(textureGroups[i].key, i, textureGroups[i].textures, wall);
            // Two buttons per row at 180 each plus 90: 3 textures make 2 rows, so 360 plus 90
            // gives 450.
            newHeight = Mathf.Ceil(buttonCount * 0.5f) * 180;
            newHeight += 90;
            newGO.sizeDelta = new Vector2(newGO.sizeDelta.x, newHeight);

            total += newHeight;
        }

        // The content height is the spacing plus all group heights.
        ContentParent.sizeDelta = new Vector2(ContentParent.sizeDelta.x, total);
    }
}
