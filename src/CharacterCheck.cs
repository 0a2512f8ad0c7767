/*
 * Keeps an InputField's text numeric by rewriting it on every change. DecimalsOnly keeps digits
 * and the language's decimal character, and copies the last non-empty result into the placeholder.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class CharacterCheck : MonoBehaviour
{
    InputField input;
    Text placeholder;

	void Start () 
	{
		input = GetComponent<InputField>();
		input.onValueChanged.AddListener(delegate{DecimalsOnly(input.text);});
		placeholder = input.placeholder.GetComponent<Text>();
	}

    void DecimalsOnly(string inputString)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int fragments = 0;
        foreach (char c in inputString)
        {
            if (c == LanguageController.Instance.decimalChar) fragments++;
            if ((c >= '0' && c <= '9') || c == LanguageController.Instance.decimalChar)
            {
                // A second decimal character drops it and everything after it ("1.2.3" gives
                // "1.2"); text starting with the decimal character becomes empty.
                if(fragments <= 1 && inputString[0] != LanguageController.Instance.decimalChar)
                    stringBuilder.Append(c);
            }
        }

        string output = stringBuilder.ToString();
        input.text = output;

        if(output.Length > 0)
            placeholder.text = output;
    }

    /// <summary>
    /// Keeps ASCII letters, digits, '-', '_' and space.
    /// </summary>
    void NoSpecialChars(string inputString)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach(char c in inputString)
        {
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c=='-' || c=='_' || (c==' '))
            {
                stringBuilder.Append(c);
            }
        }
        
        input.text = stringBuilder.ToString();
    }

}
