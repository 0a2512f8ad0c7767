/*
 * Signs a retailer in against a web service and reports the result to Intro. Submit builds a
 * LoginPost with an MD5 hex digest of the password and device details, serializes it as JSON, and
 * POSTs it. A parsed reply with Success true calls SetVersion(1); any network failure, unparsable
 * reply or false Success calls LoginFailed. The coroutine adds a project task at start and removes
 * it after the request ends.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    readonly string loginUrl = "https://designer-shop.example/rest/designer";

    public Intro IntroScript;

    public IEnumerator Submit(int customerId, string email, string password)
    {
        ProjectController.Instance.AddTask();

        LoginPost loginPost = new LoginPost();
        loginPost.CustomerId = customerId;
        loginPost.EmailAddress = email;
        loginPost.PasswordHash = Md5Sum(password);
        loginPost.DeviceId = SystemInfo.deviceUniqueIdentifier;
        loginPost.Language = LanguageController.Instance.GetCulture();
        loginPost.OperatingSystem = SystemInfo.operatingSystem;
        // Desktops report a fixed word, as other devices send their model name.
        loginPost.DeviceModel = SystemInfo.deviceType == DeviceType.Desktop ? "Desktop" : SystemInfo.deviceModel;
        byte[] data = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(loginPost, Formatting.None));

        UploadHandler uploadHandler = new UploadHandlerRaw(data);
        DownloadHandler downloadHandler = new DownloadHandlerBuffer();
        using (UnityWebRequest request = new UnityWebRequest(loginUrl, "POST", downloadHandler, uploadHandler))
        {
            request.SetRequestHeader("Content-Type", "application/json");

            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                // Deserialization errors are marked handled, so a bad reply yields null or a
                // partly filled object rather than an exception, and the null check below covers
                // that.
                LoginResponse loginResponse = JsonConvert.DeserializeObject<LoginResponse>(request.downloadHandler.text, new JsonSerializerSettings()
                {
                    Error = HandleDeserializationError
                });
                if (loginResponse != null && loginResponse.Success)
                {
                    IntroScript.SetVersion(1); //dealer
                }
                else
                {
                    IntroScript.LoginFailed();
                }
            }
            else
            {
                Debug.Log(request.error);
                IntroScript.LoginFailed();
            }
            uploadHandler.Dispose();
            downloadHandler.Dispose();
            request.Dispose();
        }

        ProjectController.Instance.RemoveTask();
    }

    void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
    {
        errorArgs.ErrorContext.Handled = true;
    }

    int AsDate(string date)
    {
        // Returns the digits between the first parenthesis pair minus the last three: "x(123456)y"
        // gives 123.
        string tempDate = date.Split('(', StringSplitOptions.None)[1];
        tempDate = tempDate.Split(')', StringSplitOptions.None)[0];
        return int.Parse(tempDate.Substring(0, tempDate.Length - 3));
    }

    string GetSHA1Hash(string text)
    {
        SHA1CryptoServiceProvider sha1Hasher = new SHA1CryptoServiceProvider();
        byte[] data;
        string result = null;
        string hex = null;
        data = Encoding.UTF8.GetBytes(text);

        foreach (byte b in sha1Hasher.ComputeHash(data))
        {
            // Single-digit bytes get a leading zero, giving 40 hex characters made upper case at
            // the end.
            hex = Convert.ToString(b, 16);
            if (hex.Length == 1)
            {
                hex = "0" + hex;
            }

            result += hex;
        }
        return result.ToUpper();
    }

    string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Two lower-case hex digits per byte give 32 characters for the 16-byte digest, so the
            // final padding changes nothing.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    bool CheckCustomerId(string id)
    {
        // True for any text that parses as an int, including negatives.
        if (int.TryParse(id, out int n))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    bool CheckEmail(string email)
    {
        // The pattern is unanchored and run on upper-cased input, so any part of the text that
        // looks like an address passes.
        Regex regex = new Regex(@"[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,6}");
        // Empty text also counts as valid.
        if (regex.IsMatch(email.ToUpper()) || email == "")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
