/*
 * Request body the login coroutine serializes to JSON; field names become the JSON keys.
 */
using UnityEngine;

[System.Serializable]
public class LoginPost
{
    public int CustomerId;
    public string EmailAddress;
    public string PasswordHash;
    public string DeviceId;
    public string Language;
    public string OperatingSystem;
    public string DeviceModel;
}
