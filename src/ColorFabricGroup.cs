/*
 * Builds one titled group of swatch buttons, either colours or fabrics, under a parent container
 * and registers each swatch with the searcher. Each mode sets the group title through a language
 * key and instantiates one prefab per item. Only fabric groups show a localized description.
 * Colours are indexed by their localized name, fabrics by their raw name, both lower-cased.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFabricGroup : MonoBehaviour
{
    #region EditorVariables
    public LanguageEntry LanguageEntryScript;
    public RectTransform ColorFabricParent;
    public RectTransform ColorFabricPrefab;
    public GameObject Description;
    public Text DescriptionText;
    public LanguageEntry DescriptionLanguageEntry;
    #endregion


    #region Methods
    public void SetColors(FenveroColor[] fenveroColors, int groupIndex, string key, GameObject groupObject)
    {
        Description.SetActive(false);
        LanguageEntryScript.key = key;
        LanguageController.Instance.AddEntry(LanguageEntryScript);
        for (int a = 0; a < fenveroColors.Length; a++)
        {
            Transform tempColorFabric = Instantiate(ColorFabricPrefab, ColorFabricParent);
            // Position and scale are reset after parenting so each swatch starts unshifted and
            // unscaled, leaving placement to the parent container.
            tempColorFabric.localPosition = Vector3.zero;
            tempColorFabric.localScale = Vector3.one;
            tempColorFabric.GetComponent<ColorFabricButton>().Set(fenveroColors[a], groupIndex);
            // The lookup needs the colour's language entry, so search matches the displayed name
            // in the current language.
            Searcher.Instance.AddColor(LanguageController.Instance.LngEntry(fenveroColors[a].name).ToLower(), groupObject, tempColorFabric.gameObject);
        }
    }


    public void SetFabrics(FabricGroup fabricsGroup, string groupKey, string descriptionKey, int menuType, GameObject groupObject)
    {
        Description.SetActive(true);
        DescriptionLanguageEntry.key = descriptionKey;
        LanguageController.Instance.AddEntry(DescriptionLanguageEntry);
        LanguageEntryScript.key = groupKey;
        LanguageController.Instance.AddEntry(LanguageEntryScript);
        for (int a = 0; a < fabricsGroup.fabrics.Length; a++)
        {
            Transform tempColorFabric = Instantiate(ColorFabricPrefab, ColorFabricParent);
            tempColorFabric.localPosition = Vector3.zero;
            tempColorFabric.localScale = Vector3.one;
            tempColorFabric.GetComponent<ColorFabricButton>().Set(null, 0, fabricsGroup.fabrics[a], fabricsGroup, menuType);
            // Fabric names go in without translation, only lower-cased.
            Searcher.Instance.AddFabric(fabricsGroup.fabrics[a].name.ToLower(), groupObject, tempColorFabric.gameObject);
        }
    }
    #endregion
}
