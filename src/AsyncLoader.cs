/*
 * Reads a resource asynchronously into a byte array and hands it to the callback, keeping the
 * project controller's task count balanced around the request.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;

public class AsyncLoader : MonoBehaviour
{
    public static async Task GetBytesAsync(string url, string method, Action<byte[]> callback)
    {
        var webRequest = (FileWebRequest)WebRequest.CreateDefault(new Uri(url));
        webRequest.Method = method;

        // The count added here is removed in finally, whatever the outcome. The callback only runs
        // after a full read, and a WebException is logged without being rethrown.
        ProjectController.Instance.AddTask();
        try
        {
            using (WebResponse response = await webRequest.GetResponseAsync())
            {
                using (MemoryStream content = new MemoryStream())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        await responseStream.CopyToAsync(content);

                        callback.Invoke(content.ToArray());
                    }
                }
            }
        }
        catch (WebException e)
        {
            Debug.Log(e.Status.ToString() + "\n" + e.Message);
        }
        finally
        {
            ProjectController.Instance.RemoveTask();
        }
    }

}
