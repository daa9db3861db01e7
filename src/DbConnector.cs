/*
 * Sends form POSTs to one fixed endpoint and passes the raw response text back through callbacks.
 * Each public method starts a coroutine on this component, so the call returns at once and the
 * request finishes frames later. All three requests follow the same flow. They differ only in the
 * form fields they attach: none, an id alone, or an id with rpm and planet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DbConnector : MonoBehaviour, IDbConnector
{
    public string id = "";
    public string rpm = "";

    private string URL = "https://db.example/cygnusx1/cx1db_players.php";

    void Update()
    {
        
    }

    /// <summary>
    /// The callback fires later, on the main thread, once the response arrives. If this GameObject
    /// is deactivated or the component is destroyed first, the coroutine stops and the callback
    /// never runs.
    /// </summary>
    public void RequestRecords(Action<string> callback)
    {
        StartCoroutine(GetRecords(callback));
    }

    private IEnumerator GetRecords(Action<string> callback)
    {
        WWWForm form = new WWWForm();

        using (UnityWebRequest uwr = UnityWebRequest.Post(URL, form))
        {
            yield return uwr.SendWebRequest();

            // Only a connection error suppresses the callback. HTTP error responses still hand
            // their body text to it, so callers get error pages as ordinary results and get no
            // call at all when the connection fails.
            if (uwr.result != UnityWebRequest.Result.ConnectionError)
            {
                string result = uwr.downloadHandler.text;

                Debug.Log("[GetRecords]: " + result);
                // A null callback throws here, inside the coroutine, after the request has already
                // completed.
                callback(result);
            }
        }
    }

    public void UpdateRequest(string nodeId, string playerRpm, string planet, Action<string> callback)
    {
        StartCoroutine(CreateOrUpdateRecord(nodeId, playerRpm, planet, callback));
    }

    private IEnumerator CreateOrUpdateRecord(string nodeId, string playerRpm, string planet, Action<string> callback)
    {
        WWWForm form = new WWWForm();

        form.AddField("character_id", nodeId);
        form.AddField("rpm", playerRpm);
        form.AddField("planet", planet);

        using (UnityWebRequest uwr = UnityWebRequest.Post(URL, form))
        {
            yield return uwr.SendWebRequest();

            if (uwr.result != UnityWebRequest.Result.ConnectionError)
            {
                string result = uwr.downloadHandler.text;

                Debug.Log("[CreateOrUpdateRecords]: " + result);
                callback(result);
            }
        }
    }

    public void GetSpecificRecordRequest(string nodeId, Action<string> callback)
    {
        StartCoroutine(GetSpecificRecord(nodeId, callback));
    }

    private IEnumerator GetSpecificRecord(string nodeId, Action<string> callback)
    {
        WWWForm form = new WWWForm();

        form.AddField("character_id", nodeId);

        using (UnityWebRequest uwr = UnityWebRequest.Post(URL, form))
        {
            yield return uwr.SendWebRequest();

            if (uwr.result != UnityWebRequest.Result.ConnectionError)
            {
                string result = uwr.downloadHandler.text;

                Debug.Log("[GetSpecificRecord]: " + result);
                callback(result);
            }
        }
    }
}
