using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Handles storing data about the Account on a external SQL server for keeping track of player stats.
/// </summary>
public class AtavismDbConnector : MonoBehaviour, IAtavismDbConnector
{
    private string URL = "https://accounts.example/game/account_update.php";

    /// <summary>
    /// USERNAME is read once, on Start, so a login that sets it later is not sent unless
    /// RequestUpdateAccount is called again.
    /// </summary>
    private void Start()
    {
        // User is set when logging in, this loops back and updates the existing account. 
        RequestUpdateAccount(PlayerPrefs.GetString("USERNAME"));
    }
    /// <summary>
    /// Initiate update request.
    /// RequestUpdateAccount("bobby") updates all of bobby's data on the db.
    /// </summary>
    public void RequestUpdateAccount(string userName)
    {
        // The request runs as a coroutine on this component, so it stops if this GameObject is
        // disabled or destroyed before the response arrives.
        StartCoroutine(UpdateAccount(userName));
    }
    /// <summary>
    /// Creates field data according to current user and calls GetData response.
    /// </summary>
    IEnumerator UpdateAccount(string userName)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", userName);

        using (UnityWebRequest uwr = UnityWebRequest.Post(URL, form)) {
            yield return uwr.SendWebRequest();
            // Only connection errors are filtered out, so protocol and data-processing errors
            // still log whatever body came back.
            if (!(uwr.result == UnityWebRequest.Result.ConnectionError)) {
                string responseText = uwr.downloadHandler.text;

                Debug.Log("[UpdateAccount]: " + responseText);
            }
        }
    }
}
