/*
 * Shape of the login reply; the login code reads only Success.
 */
using UnityEngine;

[System.Serializable]
public class LoginResponse
{
    public bool Success;
    public string Message;
    public string ExpirationDate;
    public string CustomerName;
    public string[] AllowedProducts;
}
