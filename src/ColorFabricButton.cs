/*
 * Fills a single swatch button either as a plain colour or as a fabric with front and optional
 * back textures. Set works in one of two modes: a colour makes it return early, otherwise the
 * fabric branch needs a non-null fabricGroup for its path. The click handler receives an object
 * array. In fabric mode the two coroutines fill its texture slots once the images arrive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ColorFabricButton : MonoBehaviour
{
    #region EditorVariables
    public Text Name;
    public LanguageEntry languageEntry;
    public RawImage Icon;
    public RawImage IconBack;
    public Button Select;
    #endregion

    #region PrivateVariables
    /// <summary>
    /// Slots: 0 fabric, 1 group, 2 front texture, 3 back texture or null, 4 menu type.
    /// </summary>
    object[] fabricObject;
    #endregion


    #region Methods
    public void Set(FenveroColor fenveroColor = null, int groupIndex = 0, FenveroFabric fenveroFabric = null, FabricGroup fabricGroup = null, int menuType = 0)
    {
        if (fenveroColor != null)
        {
            Icon.color = ColorFabricController.Instance.GetColor(fenveroColor);
            object[] colorObject = new object[2];
            colorObject[0] = fenveroColor;
            colorObject[1] = groupIndex;
            // The colour payload is [colour, group index].
            Select.onClick.AddListener(() => ColorFabricController.Instance.SelectColor(colorObject));
            languageEntry.key = fenveroColor.name;
            LanguageController.Instance.AddEntry(languageEntry);
            return;
        }

        if (fenveroFabric != null)
        {
            Icon.color = Color.white;
            fabricObject = new object[6];
            fabricObject[0] = fenveroFabric;
            fabricObject[1] = fabricGroup;

            ColorFabricController.Instance.GetTexture(fabricGroup.path, fenveroFabric.front, null, Icon);
            // The texture may arrive later, so it is read from Icon rather than taken from the
            // call.
            StartCoroutine("WaitForFrontTexture");

            if (!string.IsNullOrEmpty(fenveroFabric.back))
            {
                ColorFabricController.Instance.GetTexture(fabricGroup.path, fenveroFabric.back, null, IconBack);
                StartCoroutine("WaitForBackTexture");
            }
            else
            {
                IconBack.texture = null;
                fabricObject[3] = null;
            }

            fabricObject[4] = menuType;
            // The lambda reads the fabricObject field at click time, so texture slots filled later
            // by the coroutines are included.
            Select.onClick.AddListener(() => ColorFabricController.Instance.SelectFabric(fabricObject));
            Name.text = fenveroFabric.name;
        }
    }

    IEnumerator WaitForFrontTexture()
    {
        // Polls once per frame until a texture is assigned; it waits as long as that takes.
        while (Icon.texture == null)
            yield return new WaitForEndOfFrame();

        fabricObject[2] = Icon.texture;
    }

    IEnumerator WaitForBackTexture()
    {
        while (IconBack.texture == null)
            yield return new WaitForEndOfFrame();

        fabricObject[3] = IconBack.texture;
    }
    #endregion
}
