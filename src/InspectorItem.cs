/*
 * Configures one reusable inspector row. Each Set method binds one UI control (button, toggle,
 * slider, input field or dropdown) to a new callback, writes its label through SetText, and sets
 * the control's starting value. Callers pass either a delegate or a target MonoBehaviour plus a
 * method name; with the second form the control's value is sent through SendMessage as an object
 * array built by ComposeMessage. Because rows are reused, most setters clear the control's runtime
 * listeners first so earlier bindings stop firing. Setters with a clamped flag show Alert and
 * start Out, which hides it after three seconds; OnDisable hides it at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class InspectorItem : MonoBehaviour
{
    public Image IconImage;
    public Image ContentImage;
    public RawImage TextureImage;
    public Button MainButton;
    public Toggle MainToggle;
    public Button SpecialButton;
    public Slider MainSlider;
    public Image MainSliderHandle;
    public InputField MainInput;
    public Dropdown MainDropdown;
    /// <summary>
    /// SetText treats these as language keys when the Text carries a LanguageEntry; otherwise they
    /// are shown as plain text.
    /// </summary>
    public Text LabelText, ContentText, InfoText;
    /// <summary>
    /// Only the SetInt overloads show Locked. Alert marks a clamped value and is hidden again by
    /// Out or OnDisable.
    /// </summary>
    public GameObject Locked, Alert;

    /// <summary>
    /// A sprite takes precedence over a texture. When both are null neither image is touched, so
    /// the image from the row's previous use stays. Content text is written only for a non-empty
    /// key.
    /// </summary>
    public void SetVoidButton(UnityAction voidAction, Sprite sprite, Texture texture, string labelKey, string contentKey = null, string labelInline = null)
    {
        // Without this, each reuse of the row would stack one more click handler, and a single
        // click would fire every earlier binding.
        MainButton.onClick.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        if (sprite != null)
        {
            ContentImage.sprite = sprite;
        }
        else if (texture != null)
        {
            // The tint is reset to white so the texture shows its own colors, since SetColorButton
            // leaves a color tint on this RawImage.
            TextureImage.color = Color.white;
            TextureImage.texture = texture;
        }
        if (!string.IsNullOrEmpty(contentKey))
        {            
            SetText(ContentText, contentKey);
        }
        MainButton.onClick.AddListener(voidAction);
    }

    /// <summary>
    /// Shows a flat swatch: the texture is cleared so only the tint, resolved by
    /// ColorFabricController from fenveroColor, is visible. A click opens the color menu for the
    /// captured option.
    /// </summary>
    public void SetColorButton(int option, FenveroColor fenveroColor, string labelKey, string labelInline = null)
    {
        MainButton.onClick.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        // The color's name goes through SetText, so it is treated as a language key when
        // ContentText carries a LanguageEntry.
        SetText(ContentText, fenveroColor.name);
        TextureImage.texture = null;
        TextureImage.color = ColorFabricController.Instance.GetColor(fenveroColor);
        MainButton.onClick.AddListener(() => { ColorFabricController.Instance.CreateColorMenu(option); });
    }

    /// <summary>
    /// menuType and index are captured when the button is bound, so a click opens the fabrics menu
    /// for the values current at that time.
    /// </summary>
    public void SetFabricButton(int menuType, int index, string textureName, Texture texture, string labelKey, string labelInline = null)
    {
        MainButton.onClick.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        TextureImage.color = Color.white;
        TextureImage.texture = texture;
        SetText(ContentText, textureName);
        MainButton.onClick.AddListener(() => { ColorFabricController.Instance.CreateFabricsMenu(menuType, index); });
    }

    /// <summary>
    /// A click forwards the captured system and part pair to UbeController.Instance.WFiftySettings.
    /// </summary>
    public void SetSystemPartButton(int system, int part, Sprite sprite, string labelKey, string contentKey, string labelInline = null)
    {
        MainButton.onClick.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        if (sprite != null) ContentImage.sprite = sprite;
        if (!string.IsNullOrEmpty(contentKey))
        {
            SetText(ContentText, contentKey);
        }
        MainButton.onClick.AddListener(() =>
        {
            UbeController.Instance.WFiftySettings(system, part);
        });
    }

    public void SetToggle(UnityAction<bool> boolAction, bool isOn, string labelKey, string labelInline = null, bool clamped = false)
    {
        MainToggle.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        // The state is set before the new listener is attached and without notification, so
        // restoring a stored value never calls boolAction.
        MainToggle.SetIsOnWithoutNotify(isOn);
        MainToggle.onValueChanged.AddListener(boolAction);
        Alert.SetActive(clamped);
        if(clamped)
        {
            // Stopping by name cancels a pending hide from an earlier call, so the three-second
            // timer restarts from now and does not hide the new alert early.
            StopCoroutine("Out");
            // Unity cannot start a coroutine on an inactive object, so in that case Alert is left
            // active with no timer.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Out", Alert);
            }
        }
    }

    /// <summary>
    /// Each change sends method to behaviour with the payload {option, isOn}. For example, option 3
    /// switched on sends new object[]{3, true}.
    /// </summary>
    public void SetToggle(MonoBehaviour behaviour, string method, int option, bool isOn, string labelKey, string labelInline = null, bool clamped = false)
    {
        MainToggle.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        MainToggle.SetIsOnWithoutNotify(isOn);
        MainToggle.onValueChanged.AddListener(ToggleListenerOption(behaviour, method, option));
        Alert.SetActive(clamped);
        if (clamped)
        {
            StopCoroutine("Out");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Out", Alert);
            }
        }
    }

    /// <summary>
    /// The closure captures behaviour, method and option at bind time; the toggle supplies only the
    /// bool when it fires.
    /// </summary>
    private UnityAction<bool> ToggleListenerOption(MonoBehaviour behaviour, string method, int option)
    {
        return val =>
        {
            ToggleSenderOption(behaviour, method, option, val);
        };
    }

    private void ToggleSenderOption(MonoBehaviour behaviour, string method, int option, bool isOn)
    {
        behaviour.SendMessage(method, new object[]{option, isOn});
    }

    /// <summary>
    /// Like the option overload, but the payload is the caller's message array with the new bool
    /// appended. For example, {1, 2} becomes {1, 2, false}.
    /// </summary>
    public void SetToggle(MonoBehaviour behaviour, string method, object[] message, bool isOn, string labelKey, string labelInline = null, bool clamped = false)
    {
        MainToggle.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        MainToggle.SetIsOnWithoutNotify(isOn);
        MainToggle.onValueChanged.AddListener(ToggleListenerMessage(behaviour, method, message));
        Alert.SetActive(clamped);
        if (clamped)
        {
            StopCoroutine("Out");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Out", Alert);
            }
        }
    }

    private UnityAction<bool> ToggleListenerMessage(MonoBehaviour behaviour, string method, object[] message)
    {
        return val =>
        {
            ToggleSenderMessage(behaviour, method, message, val);
        };
    }

    private void ToggleSenderMessage(MonoBehaviour behaviour, string method, object[] message, bool isOn)
    {
        behaviour.SendMessage(method, ComposeMessage(message, isOn));
    }

    /// <summary>
    /// Uses a fixed 0..1 range. Below 0.1 the handle is white. Above that, the rest of the range
    /// maps to hue: 0.55 gives (0.45)*1.11 ≈ 0.5, a cyan handle, and 1.0 gives 0.999.
    /// </summary>
    public void SetColorSlider(UnityAction<float> floatAction, float value, string labelKey)
    {
        MainSlider.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey);
        MainSlider.minValue = 0f;
        MainSlider.maxValue = 1f;
        // The value is assigned after the old listeners are removed and before floatAction is
        // added, so setting it does not invoke either.
        MainSlider.value = value;
        if (value < 0.1f)
        {
            MainSliderHandle.color = Color.white;
        }
        else
        {
            MainSliderHandle.color = Color.HSVToRGB((value-0.1f) * 1.11f, 1f, 1f);
        }
        MainSlider.onValueChanged.AddListener(floatAction);
    }

    public void SetSlider(UnityAction<float> floatAction, float maxValue, float value, string labelKey, string labelInline = null)
    {
        MainSlider.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        MainSlider.minValue = 0f;
        // The range is set before the value, so the value is clamped against this row's maximum
        // and not the previous one.
        MainSlider.maxValue = maxValue;
        MainSlider.value = value;
        MainSlider.onValueChanged.AddListener(floatAction);
    }

    /// <summary>
    /// Each change sends {option, sliderValue} to method on behaviour. For example, option 2 at
    /// 0.75 sends {2, 0.75f}.
    /// </summary>
    public void SetSlider(MonoBehaviour behaviour, string method, float maxValue, float value, int option, string labelKey, string labelInline = null)
    {
        MainSlider.onValueChanged.RemoveAllListeners();
        SetText(LabelText, labelKey, labelInline);
        MainSlider.minValue = 0f;
        MainSlider.maxValue = maxValue;
        MainSlider.value = value;
        MainSlider.onValueChanged.AddListener(SliderListener(behaviour, method, option));
    }

    private UnityAction<float> SliderListener(MonoBehaviour behaviour, string method, int option)
    {
        return val =>
        {
            SliderSender(behaviour, method, option, val);
        };
    }

    private void SliderSender(MonoBehaviour behaviour, string method, int option, float sliderValue)
    {
        behaviour.SendMessage(method, new object[] { option, sliderValue });
    }

    /// <summary>
    /// infoKey is written into the field as raw text and is not translated. When locked, the field
    /// is only made non-interactive and its submit listeners are left as they are.
    /// </summary>
    public void SetInt(UnityAction<string> stringAction, bool locked, bool clamped, string labelKey, string labelInline = null, string infoKey = null)
    {
        SetText(LabelText, labelKey, labelInline);
        MainInput.text = infoKey;
        if (locked)
        {
            MainInput.interactable = false;
        }
        else if(stringAction != null)
        {
            // Clearing here also removes the focus-chaining listener added by SelectNext, so
            // SelectNext has to be called after SetInt.
            MainInput.onSubmit.RemoveAllListeners();
            MainInput.onSubmit.AddListener(stringAction);
            MainInput.interactable = true;
        }
        Locked.SetActive(locked);
        Alert.SetActive(clamped);
        if (clamped)
        {
            StopCoroutine("Out");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Out", Alert);
            }
        }
    }

    /// <summary>
    /// On submit, the payload is message with the submitted string appended, unparsed. For example,
    /// {0, 1} and "42" give {0, 1, "42"}.
    /// </summary>
    public void SetInt(MonoBehaviour behaviour, string method, object[] message, bool locked, bool clamped, string labelKey, string labelInline = null, string infoKey = null)
    {
        SetText(LabelText, labelKey, labelInline);
        MainInput.text = infoKey;
        if (locked)
        {
            MainInput.interactable = false;
        }
        else
        {
            MainInput.onSubmit.RemoveAllListeners();
            MainInput.onSubmit.AddListener(IntListener(behaviour, method, message));
            MainInput.interactable = true;
        }
        Locked.SetActive(locked);
        Alert.SetActive(clamped);
        if (clamped)
        {
            StopCoroutine("Out");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Out", Alert);
            }
        }
    }

    private UnityAction<string> IntListener(MonoBehaviour behaviour, string method, object[] message)
    {
        return val =>
        {
            IntSender(behaviour, method, message, val);
        };
    }

    private void IntSender(MonoBehaviour behaviour, string method, object[] message, string intValue)
    {
        behaviour.SendMessage(method, ComposeMessage(message, intValue));
    }

    /// <summary>
    /// options must be non-empty and actualOption a valid index, because options[actualOption] is
    /// read before the list is rebuilt.
    /// </summary>
    public void SetDropdown(UnityAction<int> intAction, string[] options, int actualOption, string labelKey, string labelInline = null)
    {
        MainDropdown.onValueChanged.RemoveAllListeners();
        MainDropdown.ClearOptions();
        SetText(LabelText, labelKey, labelInline);
        // ClearOptions resets the selection to 0, and assigning an unchanged value does not
        // refresh the caption. For actualOption 0, this line is therefore what shows the text.
        MainDropdown.captionText.text = options[actualOption];
        for (int i = 0; i < options.Length; i++)
        {
            var option = new Dropdown.OptionData()
            {
                text = options[i]
            };
            MainDropdown.options.Add(option);
        }                
        // Assigned before the listener is added, so restoring the selection does not fire
        // intAction.
        MainDropdown.value = actualOption;
        MainDropdown.onValueChanged.AddListener(intAction);
    }

    public void SetDropdown(MonoBehaviour behaviour, string method, object[] message, string[] options, int actualOption, string labelKey, string labelInline = null)
    {
        MainDropdown.onValueChanged.RemoveAllListeners();
        MainDropdown.ClearOptions();
        SetText(LabelText, labelKey, labelInline);
        MainDropdown.captionText.text = options[actualOption];
        for (int i = 0; i < options.Length; i++)
        {
            var option = new Dropdown.OptionData()
            {
                text = options[i]
            };
            MainDropdown.options.Add(option);
        }
        MainDropdown.value = actualOption;
        // newIndex is ignored; DropDownHandleChange reads MainDropdown.value itself and appends it
        // to message.
        MainDropdown.onValueChanged.AddListener((newIndex) => { DropDownHandleChange(MainDropdown, behaviour, method, message); });
    }

    private void DropDownHandleChange(Dropdown dropdown, MonoBehaviour behaviour, string method, object[] message)
    {
        behaviour.SendMessage(method, ComposeMessage(message, dropdown.value));
    }

    /// <summary>
    /// With a LanguageEntry, the key is shown raw and then registered with LanguageController,
    /// which writes the translation when the entry is new. An empty inline keeps the entry's
    /// previous inlineString. Otherwise key is display text, and isFloat swaps '.' for the
    /// culture's separator, so "2.5" shows as "2,5" in German.
    /// </summary>
    private void SetText(Text itemText, string key, string inline = null, bool isFloat = false)
    {
        if (itemText.GetComponent<LanguageEntry>())
        {
            itemText.text = key;
            var langEntry = itemText.GetComponent<LanguageEntry>();            
            langEntry.key = key;
            if (!string.IsNullOrEmpty(inline)) langEntry.inlineString = inline;
            LanguageController.Instance.AddEntry(langEntry);
        }
        else
        {
            if (isFloat)
            {
                itemText.text = key.Replace('.', LanguageController.Instance.decimalChar);
            }
            else
            {
                itemText.text = key;
            }
            
        }
    }

    /// <summary>
    /// Chains keyboard focus between input rows. Submitting moves focus to nextObject. Down and
    /// right lead to nextObject, and up and left lead to lastObject when it is given. The listener
    /// is added without clearing, so repeated calls stack.
    /// </summary>
    public void SelectNext(InspectorItem nextObject, InspectorItem lastObject = null)
    {
        MainInput.onSubmit.AddListener((a) => { nextObject.MainInput.Select(); });

        // Navigation is a struct, so it is copied, edited and assigned back; setting fields on
        // MainInput.navigation directly would not compile.
        var nav = MainInput.navigation;
        nav.selectOnDown = nextObject.MainInput;
        nav.selectOnRight = nextObject.MainInput;
        if(lastObject != null)
        {            
            nav.selectOnUp = lastObject.MainInput;
            nav.selectOnLeft = lastObject.MainInput;
        }

        MainInput.navigation = nav;
    }

    /// <summary>
    /// Started by name so that StopCoroutine("Out") can cancel it. WaitForSeconds uses scaled time,
    /// so a paused timeScale delays the hide.
    /// </summary>
    private IEnumerator Out(GameObject outObject)
    {
        yield return new WaitForSeconds(3f);
        outObject.SetActive(false);
    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, so a pending Out would never run. Hiding
    /// Alert here stops an old alert from showing when the row appears again.
    /// </summary>
    private void OnDisable()
    {
        if(Alert != null)
        {
            Alert.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a new array one longer than message with newObject last, leaving the captured array
    /// unchanged so it can be reused on every event. For example, {5} and true give {5, true}.
    /// message must not be null.
    /// </summary>
    private object[] ComposeMessage(object[] message, object newObject)
    {
        object[] newMessage = new object[message.Length + 1];
        for (int i = 0; i < message.Length; i++)
        {
            newMessage[i] = message[i];
        }
        newMessage[newMessage.Length - 1] = newObject;
        return newMessage;
    }
}
