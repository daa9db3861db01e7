/*
 * Starts loading an avatar model from the Ready Player Me service when the component starts,
 * building the address from a serialized model code. The outcome arrives through events, and
 * subclasses can override the virtual handlers.
 */
using UnityEngine;
using ReadyPlayerMe.Core;

public class TR1NPCLoader : MonoBehaviour
{

    private const string RPM_URL_Prefix = "https://models.readyplayer.me/";
    private const string RPM_URL_Suffix = ".glb";

    [SerializeField]
    private string RPM_code;

    protected virtual void Start()
    {
        LoadAvatar();
    }

    protected virtual void LoadAvatar()
    {

        // The serialized code is placed between the fixed prefix and the .glb suffix as it is.
        var url = RPM_URL_Prefix+RPM_code+RPM_URL_Suffix;
        Debug.Log("Loading avatar from: " + url);
        var avatarLoader = new AvatarObjectLoader(true);
        // Handlers are attached before LoadAvatar begins, so the result of the load is not missed.
        avatarLoader.OnCompleted += OnLoadCompleted;
        avatarLoader.OnFailed += OnLoadFailed;
        avatarLoader.LoadAvatar(url);
    }

    protected virtual void OnLoadCompleted(object sender, CompletionEventArgs args)
    {
    }

    protected virtual void OnLoadFailed(object sender, FailureEventArgs args)
    {
        Debug.LogError("Failed to load avatar: " + args.Message);
    }
}
