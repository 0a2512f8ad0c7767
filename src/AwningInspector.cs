/*
 * Fills the awning inspector's basic and appearance rows from one awning's data, then switches to
 * that inspector and refreshes translations. Each row is wired to a callback on the awnings or
 * volant controller. Those callbacks change the project; they do not change this view. The
 * inspector must therefore be filled again from fresh data for new values to appear. Clamp markers
 * kept on the project controller are read and removed here, so each marker affects only the next
 * time the rows are filled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AwningInspector : MonoBehaviour {
    public InspectorSwitcher InspectorSwitcherScript;
    public UnityEngine.EventSystems.EventSystem eventSystem;
    public InspectorItem[] BasicItems, AppearanceItems;
    public AwningsController AwningsControllerScript;

    /// <summary>
    /// Row slots are matched to enum values through the switch cases. Each array position must
    /// equal its enum value, or a row gets the wrong control. Indices with no matching case are
    /// left untouched.
    /// </summary>
    public void Set(Awning awning) {
        for (int i = 0; i < BasicItems.Length; i++) {
            // A clamp marker is used once: it is removed here, and its presence is passed as the
            // clamped flag for this fill only.
            bool isClamped = ProjectController.Instance.basicsClamped.Contains(i);
            if (isClamped) {
                ProjectController.Instance.basicsClamped.Remove(i);
            }
            switch (i) {
                case (int) AwningBasics.Types.IKVariant:
                    // The I/K choice appears only for the awning with index 3. For every other
                    // awning the row is hidden.
                    if (awning.index == 3) {
                        BasicItems[i].gameObject.SetActive(true);
                        BasicItems[i].SetDropdown(AwningsControllerScript.SwitchIKN, new[]{ "Typ I", "Typ K" }, awning.type, "IKVariant");
                    } else {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningBasics.Types.Width:
                    BasicItems[i].SetInt(AwningsControllerScript.Width, false, isClamped, "width", mm, awning.width.z.ToString());
                    // Next and previous links are offsets into the array, so they depend on the
                    // enum order. For example, Projection points two slots ahead and one slot
                    // back. Reordering the enum breaks the tab chain.
                    BasicItems[i].SelectNext(BasicItems[i + 1]);
                    break;
                case (int) AwningBasics.Types.Projection:
                    BasicItems[i].SetInt(AwningsControllerScript.Extend, false, isClamped, "projection", mm, awning.ext.z.ToString());
                    BasicItems[i].SelectNext(BasicItems[i + 2], BasicItems[i - 1]);
                    break;
                case (int) AwningBasics.Types.Depth:
                    // Depth and front height are passed without a callback and with the flag set
                    // to true. Their values come from metres, rounded to whole millimetres; for
                    // example, 2.3456 becomes 2346.
                    BasicItems[i].SetInt((UnityAction<string>)null, true, isClamped, "depth", mm, Mathf.RoundToInt(awning.depth * 1000).ToString());
                    break;
                case (int)AwningBasics.Types.HeightUKW:
                    BasicItems[i].SetInt(AwningsControllerScript.Height, false, isClamped, "heightUKK", mm, awning.height.z.ToString());
                    BasicItems[i].SelectNext(BasicItems[i + 2], BasicItems[i - 2]);
                    break;
                case (int) AwningBasics.Types.HeightUKA:
                    BasicItems[i].SetInt((UnityAction<string>)null, true, isClamped, "heightUKA", mm, Mathf.RoundToInt(awning.heightFront * 1000).ToString());
                    break;
                case (int) AwningBasics.Types.RoofPitch:
                    BasicItems[i].SetInt(AwningsControllerScript.Angle, false, isClamped, "roofPitch", degree, awning.angle.z.ToString());
                    // Roof pitch links forward to the fixed slot 1 rather than to a relative
                    // offset, which closes the chain back to the top.
                    BasicItems[i].SelectNext(BasicItems[1], BasicItems[i - 2]);
                    break;
            }
        }
        
        // Appearance rows that the awning cannot offer are hidden, not removed. Each case decides
        // visibility before it fills the row.
        for (int i = 0; i < AppearanceItems.Length; i++) {
            switch (i) {
                case (int)AwningAppearances.Types.ShowIn:
                    AppearanceItems[i].SetSlider(AwningsControllerScript.InOut, awning.ext.z, awning.inOut, "previewState");
                    break;
                case (int) AwningAppearances.Types.Color:
                    AppearanceItems[i].SetColorButton(0, awning.color, "color");
                    break;
                case (int) AwningAppearances.Types.Fabric:
                    AppearanceItems[i].SetFabricButton(0, -1, awning.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture");
                    break;
                case (int) AwningAppearances.Types.Led:
                    if (awning.led.available) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        AppearanceItems[i].SetToggle(AwningsControllerScript.actualAwnings.LedControllerScript, "Show", 0, awning.led.selected, "useLED");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.LedSwitch:
                    if (awning.led.available) {
                        // The LED on/off row is visible only while LED itself is selected. It is
                        // still filled even when hidden, so it is ready when LED is switched on.
                        AppearanceItems[i].gameObject.SetActive(awning.led.selected);
                        AppearanceItems[i].SetToggle(AwningsControllerScript.actualAwnings.LedControllerScript, "Switch", 0, awning.led.isOn, "switchLED");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.ShowRoof:
                    if (awning.roof.available) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        AppearanceItems[i].SetToggle(AwningsControllerScript.SelectRoof, awning.roof.selected, "useRoof");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.Volant:
                    if (awning.volant.available) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        // The volant button shows the sprite and language key at the awning's
                        // current volant type index. The type must therefore be a valid index into
                        // both of the controller's arrays.
                        AppearanceItems[i].SetVoidButton(VolantController.Instance.ShowMenu, VolantController.Instance.VolantSprites[awning.volant.type], null, "volantType", VolantController.Instance.volantKeys[awning.volant.type]);
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.SheetVolant:
                    if (awning.volant.type == (int) AwningVolant.Types.Sheet) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        AppearanceItems[i].SetFabricButton(1, -1, awning.volant.fabric, ProjectController.Instance.PlusFrontMaterials[0].mainTexture, "fabricTexture");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.VolantHeight:
                    // The height and in/out rows below, like the sheet fabric row above, are shown
                    // only for the sheet volant type.
                    if (awning.volant.type == (int) AwningVolant.Types.Sheet) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        // Heights are stored in millimetres and listed in metres. For example,
                        // 1500 becomes "1.5m", and the dropdown index is the stored ext index.
                        string[] ext = new string[awning.volant.possibleExt.Length];
                        for (int n = 0; n < ext.Length; n++) {
                            ext[n] = (awning.volant.possibleExt[n] * 0.001f) + "m";
                        }
                        AppearanceItems[i].SetDropdown(VolantController.Instance.SwitchExtend, ext, awning.volant.ext, "volantHeight");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.VolantInOut:
                    if (awning.volant.type == (int) AwningVolant.Types.Sheet) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        // The slider's range comes from the currently selected volant extension
                        // length, not from the awning's own projection.
                        AppearanceItems[i].SetSlider(VolantController.Instance, "IndexInOut", awning.volant.possibleExt[awning.volant.ext], awning.volant.inOut, 0, "previewState");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.Heating:
                    if (awning.heating != null) {
                        AppearanceItems[i].gameObject.SetActive(true);
                        
                        string[] heatingNames = new string[awning.heating.allowedTypes.Length];
                        // The dropdown lists only the allowed heating types, so the stored type is
                        // converted to its position in that list. For example, allowed {0,2,3}
                        // with type 2 gives index 1. If the stored type is not in the list, the
                        // index stays 0.
                        int heatingIndex = 0;
                        for (int n = 0; n < awning.heating.allowedTypes.Length; n++) {
                            heatingNames[n] = AwningsControllerScript.tempuraTypes[LanguageController.Instance.actualLng][awning.heating.allowedTypes[n]];
                            if (awning.heating.type == awning.heating.allowedTypes[n]) {
                                heatingIndex = n;
                            }
                        }
                        AppearanceItems[i].SetDropdown(AwningsControllerScript.SelectHeating, heatingNames, heatingIndex, "useTempura");
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
                case (int) AwningAppearances.Types.HeatingsBack:
                    if (awning.heating != null) {
                        if (awning.heating.type > 0) {
                            // Inside this case i equals HeatingsBack, so the clamp key used is
                            // always 0. The row is shown only when a heating type above 0 is
                            // chosen.
                            bool isCountClamped = ProjectController.Instance.heatingsBackClamped.Contains(i - (int) AwningAppearances.Types.HeatingsBack);
                            if (isCountClamped) {
                                ProjectController.Instance.heatingsBackClamped.Remove(i - (int) AwningAppearances.Types.HeatingsBack);
                            }
                            AppearanceItems[i].gameObject.SetActive(true);
                            AppearanceItems[i].SetInt(AwningsControllerScript.HeatingCount, false, isCountClamped, awning.heating.backCounts[0].key, null, awning.heating.backCounts[0].vector.z.ToString());
                        } else {
                            AppearanceItems[i].gameObject.SetActive(false);
                        }
                    } else {
                        AppearanceItems[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }
        // Language refresh runs last, so keys assigned to rows during this fill get their
        // translated text.
        InspectorSwitcherScript.Switch();
        LanguageController.Instance.Refresh();
    }

    /// <summary>
    /// Label formats passed to the numeric rows, giving millimetre and degree units.
    /// </summary>
    private readonly string mm = "# [mm]", degree = "# [°]";

    /// <summary>
    /// The selection is cleared first and set again after the frame ends. The event system ignores
    /// a request to select the object that is already selected, so this forces a fresh selection.
    /// </summary>
    private IEnumerator SetFirstSelected(GameObject selector) {
        eventSystem.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        eventSystem.SetSelectedGameObject(selector);
    }
}
