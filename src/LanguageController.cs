/*
 * Localizes UI text through a single instance. Awake loads every translation from the "language"
 * JSON resource, collects all LanguageEntry components in the scene including inactive ones, and
 * picks a language from PlayerPrefs or else from the system language. Switch writes the chosen
 * language's string into each registered entry whose key matches, and updates the culture and
 * decimal separator used to format numbers. Entries registered later through AddEntry are
 * translated immediately; LngEntry returns a single translation for code that builds text itself.
 * Language indexes 0 to 3 line up with cultures, lngKeys, the en/de/fr/nl fields and
 * LanguageToggles.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Serialization;

public class LanguageController : MonoBehaviour
{
    [HideInInspector]
    public LanguageEntries AllEntries;
    [HideInInspector]
    public List<LanguageEntry> UIEntries;
    /// <summary>
    /// One toggle per language, in index order; SwitchToggles needs at least actualLng+1 of them.
    /// </summary>
    public Toggle[] LanguageToggles;
    public int actualLng = 0;
    [HideInInspector]
    public CultureInfo culture;
    [HideInInspector]
    public char decimalChar;
    [HideInInspector]
    public readonly string[] cultures = { "en-GB", "de-DE", "fr-FR", "nl-NL" };
    [HideInInspector]
    public readonly string[] lngKeys = { "en", "de", "fr", "nl" };
    private readonly string prefsName = "lng";
    public static LanguageController Instance;

    private void Awake()
    {
        //Only one object of the controller, the rest are destroyed
        if (Instance != null && Instance != this)
        {
            // A duplicate destroys its whole GameObject and returns before loading, so the first
            // instance keeps its entries and language.
            Destroy(gameObject);
            return;
        }
        Instance = this;        

        //Load all language entries and all Entries in Scene
        TextAsset textAsset = Resources.Load<TextAsset>("language");
        AllEntries = JsonConvert.DeserializeObject<LanguageEntries>(textAsset.ToString());
        // Passing true includes inactive objects, so hidden panels are translated along with
        // visible ones.
        UIEntries = ((FindObjectsOfType(typeof(LanguageEntry), true)) as LanguageEntry[]).ToList();

        //Start Language Depending On PlayerPrefs first, if its not available
        //Check the computer language and compare it with the available language keys
        int lng = PlayerPrefs.GetInt(prefsName, -1);
        if (lng >= 0)
        {
            Switch(lng);
        }
        else
        {            
            // Maps the system language to an index, for example German to 1; any language not
            // listed falls back to English (0).
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    Switch(2);
                    break;
                case SystemLanguage.Dutch:
                    Switch(3);
                    break;
                case SystemLanguage.German:
                    Switch(1);
                    break;
                default:
                    Switch(0);
                    break;
            }            
        }

        //Set the Toggles
        SwitchToggles(actualLng);
    }

    private void OnApplicationQuit()
    {
        // Cleared so that a controller created afterwards finds no leftover instance and does not
        // destroy itself in Awake.
        Instance = null;
    }

    private void SwitchToggles(int index)
    {
        for (int i = 0; i < LanguageToggles.Length; i++)
        {
            LanguageToggles[i].isOn = false;
        }
        LanguageToggles[index].isOn = true;
    }

    public string GetKey()
    {
        return lngKeys[actualLng];
    }

    public string GetCulture()
    {
        return cultures[actualLng];
    }

    //Testing the Switching Language on Button
    public void Test()
    {
        // Cycles to the next language and wraps from the last index back to 0, so 3 goes to 0.
        actualLng++;
        if (actualLng > (lngKeys.Length - 1))
        {
            actualLng = 0;
        }
        Switch(actualLng);
        SwitchToggles(actualLng);
    }

    public void Refresh()
    {
        Switch(actualLng);
    }

    /// <summary>
    /// Scans every entry without stopping at the first match, so a repeated key returns its last
    /// translation; an unknown key returns an empty string.
    /// </summary>
    public string LngEntry(string key)
    {
        string returnString = "";
        for (int i = 0; i < AllEntries.entry.Length; i++)
        {
            if (key == AllEntries.entry[i]._key)
            {
                switch (actualLng)
                {
                    case 0:
                        returnString = AllEntries.entry[i].en;
                        break;
                    case 1:
                        returnString = AllEntries.entry[i].de;
                        break;
                    case 2:
                        returnString = AllEntries.entry[i].fr;
                        break;
                    case 3:
                        returnString = AllEntries.entry[i].nl;
                        break;
                    default:
                        returnString = AllEntries.entry[i].en;
                        break;
                }
            }
        }
        return returnString;
    }

    //All the process to change the language, based on AllEntries and the actual UIEntries
    public void Switch(int lng)
    {
        // The index is saved before any text changes, so it persists even if a later step throws.
        actualLng = lng;
        PlayerPrefs.SetInt(prefsName, lng);
        PlayerPrefs.Save();

        for (int i = 0; i < AllEntries.entry.Length; i++)
        {
            for (int j = 0; j < UIEntries.Count; j++)
            {
                // Each translation is compared with every registered entry, so the cost grows with
                // translations × entries, and each AddEntry repeats the full pass. culture and
                // decimalChar are set only inside a match.
                if (UIEntries[j].key == AllEntries.entry[i]._key)
                {
                    string value = "";
                    switch (lng)
                    {
                        case 0:
                            value = AllEntries.entry[i].en;
                            culture = CultureInfo.CreateSpecificCulture(cultures[0]);
                            break;
                        case 1:
                            value = AllEntries.entry[i].de;
                            culture = CultureInfo.CreateSpecificCulture(cultures[1]);
                            break;
                        case 2:
                            value = AllEntries.entry[i].fr;
                            culture = CultureInfo.CreateSpecificCulture(cultures[2]);
                            break;
                        case 3:
                            value = AllEntries.entry[i].nl;
                            culture = CultureInfo.CreateSpecificCulture(cultures[3]);
                            break;
                        default:
                            value = AllEntries.entry[i].en;
                            culture = CultureInfo.CreateSpecificCulture(cultures[0]);
                            break;
                    }
                    // Convert.ToChar needs the separator string to be exactly one character.
                    decimalChar = System.Convert.ToChar(culture.NumberFormat.NumberDecimalSeparator);

                    if (UIEntries[j] != null)
                    {
                        UIEntries[j].Set(value);
                    }
                    else
                    {
                        RemoveEntry(UIEntries[j]);
                        // Stepping j back keeps the loop from skipping the entry that moved into
                        // the removed slot.
                        j--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entries already registered are ignored; a new one triggers a full Switch so it gets its text
    /// at once.
    /// </summary>
    public void AddEntry(LanguageEntry entry)
    {
        if (!UIEntries.Contains(entry))
        {
            UIEntries.Add(entry);
            Switch(actualLng);
        }
    }

    public void RemoveEntry(LanguageEntry entry)
    {
        if (UIEntries.Contains(entry))
        {
            UIEntries.Remove(entry);
        }
    }

    public void RemoveEntries(LanguageEntry[] entries)
    {
        for (int i = 0; i < entries.Length; i++)
        {
            RemoveEntry(entries[i]);
        }
    }

    /// <summary>
    /// Matches the signature of Json.NET's deserialization error event; it logs the message and
    /// marks the error handled so deserialization carries on.
    /// </summary>
    private void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
    {
        Debug.Log(errorArgs.ErrorContext.Error.Message);
        errorArgs.ErrorContext.Handled = true;
    }

    /// <summary>
    /// Opens the page for the current language; any index outside 0 to 3 uses the English page.
    /// </summary>
    public void OpenServiceURL()
    {
        string url = "";

        switch (actualLng)
        {
            case 0:
                url = "https://www.shade-maker.example/retailer-partner-search";
                break;
            case 1:
                url = "https://de.shade-maker.example/fachpartner-suche";
                break;
            case 2:
                url = "https://fr.shade-maker.example/chercher-un-partenaire-specialise";
                break;
            case 3:
                url = "https://nl.shade-maker.example/vakhandelaar-zoeken";
                break;
            default:
                url = "https://www.shade-maker.example/retailer-partner-search";
                break;
        }

        Application.OpenURL(url);
    }

    /// <summary>
    /// Picks the page by language the same way OpenServiceURL does, with English as the fallback.
    /// </summary>
    public void OpenPrivacyURL()
    {
        string url = "";

        switch (actualLng)
        {
            case 0:
                url = "https://www.shade-maker.example/data-protection";
                break;
            case 1:
                url = "https://de.shade-maker.example/datenschutz";
                break;
            case 2:
                url = "https://fr.shade-maker.example/protection-des-donnees";
                break;
            case 3:
                url = "https://nl.shade-maker.example/gegevensbescherming";
                break;
            default:
                url = "https://www.shade-maker.example/data-protection";
                break;
        }

        Application.OpenURL(url);
    }

    /// <summary>
    /// This and the next two methods open fixed pages that do not depend on the selected language.
    /// </summary>
    public void RetailerRegistration()
    {
        Application.OpenURL("https://shop.shade-maker.example/Auth");
    }

    public void OnlineHelp()
    {
        Application.OpenURL("https://shop.shade-maker.example/Auth/Hilfe/Index3DDesigner");
    }

    public void ForgotPassword()
    {
        Application.OpenURL("https://shop.shade-maker.example/Auth/Passwort");
    }
}
