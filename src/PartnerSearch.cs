/*
 * Starts a partner search. The public entry point hands off to LanguageController, while
 * GetSearchLink posts form data, parses the JSON reply into SearchResponse and opens the returned
 * address in the browser.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PartnerSearch : MonoBehaviour
{
    private const string searchStartLink = "https://www.configurator.example/fileadmin/konfigurator/getconfig.php";

    public void StartSearch()
    {
        LanguageController.Instance.OpenServiceURL();
    }

    private IEnumerator GetSearchLink(List<IMultipartFormSection> formData)
    {
        UnityWebRequest www = UnityWebRequest.Post(searchStartLink, formData);

        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.Success)
        {
            // Deserialization errors are logged and marked handled, so faulty fields are skipped
            // instead of throwing.
            SearchResponse response = JsonConvert.DeserializeObject<SearchResponse>(www.downloadHandler.text, new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });

            Debug.Log(response.Erfolg);
            Debug.Log(response.SuchURL);
            Debug.Log(response.Msg);
            // The address is opened only when Erfolg is true and SuchURL is non-empty; the request
            // is disposed in both outcomes.
            if (response.Erfolg && !string.IsNullOrEmpty(response.SuchURL))
            {
                Application.OpenURL(response.SuchURL);
            }
        }
        else
        {
            Debug.Log(www.error);
        }

        www.Dispose();
    }

    private void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
    {
        Debug.Log(errorArgs.ErrorContext.Error.Message);
        errorArgs.ErrorContext.Handled = true;
    }
}

[Serializable]
public class SearchResponse
{
    public bool Erfolg;
    public string SuchURL;
    public string Msg;
}
