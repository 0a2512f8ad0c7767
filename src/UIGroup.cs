/*
 * Fills one group panel: it sets the group's language key and icon, then creates one UIProduct row
 * per array element under ProductParent. Each row gets its position in the combined list
 * (startIndex + i) and the behaviour that will receive its clicks. The ProductParent height is set
 * to sizeY at the end. Awning rows show their name as plain text, while Terrazza rows pass their
 * key and ask the row to register it for translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGroup : MonoBehaviour //SLOUZI JAKO GROUP PRO UIPRODUCT
{
    //UI PRODUCTS GROUPS OBECNY
    public Image Icon;

    public LanguageEntry LanguageEntryScript;

    public RectTransform ProductParent;

    public RectTransform ProductPrefab;

    /// <summary>
    /// Indexed by each product's index field, so every product index must fall inside this array.
    /// </summary>
    public Sprite[] ProductSprites;

    public void Set(Awning[] products, string key, Sprite groupIcon, float sizeY, MonoBehaviour behaviour, int startIndex)
    {
        LanguageEntryScript.key = key;
        LanguageController.Instance.AddEntry(LanguageEntryScript);
        Icon.sprite = groupIcon;


        for (int i = 0; i < products.Length; i++)
        {
            // The new row is reset to the parent's origin at unit scale, so its placement depends
            // only on ProductParent.
            RectTransform newProduct = GameObject.Instantiate(ProductPrefab, ProductParent);
            newProduct.localPosition = Vector3.zero;
            newProduct.localScale = Vector3.one;
            // The row's number is global across groups: with startIndex 4, the third element (i =
            // 2) gets index 6, which UIProduct shows as "7".
            newProduct.GetComponent<UIProduct>().Set(products[i].name, ProductSprites[products[i].index], startIndex + i, behaviour, false);
        }
        // Only the height changes; the parent's current width is kept.
        ProductParent.sizeDelta = new Vector2(ProductParent.sizeDelta.x, sizeY);
    }

    public void Set(Terrazza[] products, string key, Sprite groupIcon, float sizeY, MonoBehaviour behaviour, int startIndex)
    {
        LanguageEntryScript.key = key;
        LanguageController.Instance.AddEntry(LanguageEntryScript);
        Icon.sprite = groupIcon;


        for (int i = 0; i < products.Length; i++)
        {
            RectTransform newProduct = GameObject.Instantiate(ProductPrefab, ProductParent);
            newProduct.localPosition = Vector3.zero;
            newProduct.localScale = Vector3.one;
            newProduct.GetComponent<UIProduct>().Set(products[i].key, ProductSprites[products[i].index], startIndex + i, behaviour, true);
        }
        ProductParent.sizeDelta = new Vector2(ProductParent.sizeDelta.x, sizeY);
    }
}
