/*
 * Fills the home inspector's items from a MyHome record and the home controller. Each item's role
 * is fixed by its position in MyHomeItems: texture pickers for walls and ground, a frame colour, a
 * wall pattern dropdown, a button to add decorations, and two sun sliders. Items past position 6
 * are not touched. After that the inspector switcher is refreshed and the labels are translated.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHomeInspector : MonoBehaviour
{
    public InspectorSwitcher InspectorSwitcherScript;
    public InspectorItem[] MyHomeItems;
    public Sprite AddSprite;

    public void Set(MyHome myHome)
    {
        for (int i = 0; i < MyHomeItems.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // The button shows the current wall texture and takes its name as a label.
                    MyHomeItems[i].SetVoidButton(MyHomeController.Instance.CreateWallMenu, null, MyHomeController.Instance.BuildingWallMaterial.mainTexture, "wallColor", MyHomeController.Instance.BuildingWallMaterial.mainTexture.name, null);
                    break;
                case 1:
                    MyHomeItems[i].SetVoidButton(MyHomeController.Instance.CreateGroundMenu, null, MyHomeController.Instance.GroundMaterial.mainTexture, "floorColor", MyHomeController.Instance.GroundMaterial.mainTexture.name, null);
                    break;
                case 2:
                    MyHomeItems[i].gameObject.SetActive(true);
                    MyHomeItems[i].SetColorButton(1, myHome.window, "frameColor", null);
                    break;
                case 3:
                    MyHomeItems[i].gameObject.SetActive(true);
                    // The options list is picked by the current language index, and myHome.type is
                    // the selected entry.
                    MyHomeItems[i].SetDropdown(MyHomeController.Instance.SwitchWall, MyHomeController.Instance.WallOptions[LanguageController.Instance.actualLng], myHome.type, "wallPattern");
                    break;
                case 4:

                    MyHomeItems[i].SetVoidButton(MyHomeController.Instance.CreateDecoMenu, AddSprite,null, "decorationObjects");
                    break;
                case 5:
                    // The stored angle is passed as a fraction of 360: sunDir 90 gives 0.25.
                    MyHomeItems[i].SetSlider(MyHomeController.Instance.SunDirection, 360f, myHome.sunDir / 360f, "sunDirection");
                    break;
                case 6:
                    MyHomeItems[i].SetSlider(MyHomeController.Instance.SunIntensity, 1f, myHome.sunInt, "sunIntensity");
                    break;
            }
        }
        InspectorSwitcherScript.Switch();
        // Refreshes the language controller after all item keys are set, so the new labels are
        // translated.
        LanguageController.Instance.Refresh();
    }
}
