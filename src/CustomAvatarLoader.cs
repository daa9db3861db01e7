/*
 * Gives this character a Ready Player Me avatar chosen by its Atavism node's OID. Start asks the
 * IDbConnector for all records. A record whose character_id matches the OID supplies the avatar
 * id; otherwise a random id from _avatarIds is written back through UpdateRequest before loading.
 * Loading downloads the avatar's GLB, sets up its animator, parents it here, broadcasts
 * SetupAnimation, moves its mesh onto this GameObject and destroys the downloaded object.
 */
using Atavism;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ReadyPlayerMe.Core;

public class CustomAvatarLoader : MonoBehaviour, ICustomAvatarLoader
{
    /// <summary>
    /// Must hold at least one id whenever a character has no record, or ChooseRandomAvatar throws.
    /// </summary>
    [SerializeField] private List<string> _avatarIds;
    private GameObject avatar;
    private AtavismNode _node;
    private IDbConnector _dbConnector;
    private string _planet = "";

    private string _avatarId;

    public GameObject Avatar { get { return avatar; } }

    void Start()
    {
        avatar = null;
        _node = GetComponent<AtavismNode>();
        _dbConnector = GetComponent<IDbConnector>();

        GetAvatarUrl();
    }

    private void LoadAvater()
    {
        if (avatar == null)
        {
            var avatarGLB = "https://models.readyplayer.me/" + _avatarId + ".glb";
            ApplicationData.Log();
            var avatarLoader = new AvatarObjectLoader(true);
            avatarLoader.OnCompleted += (_, args) =>
            {
                avatar = args.Avatar;
                AvatarAnimationHelper.SetupAnimator(args.Metadata, args.Avatar);
                avatar?.transform.SetParent(transform);
                avatar.transform.localPosition = Vector3.zero;
                avatar.transform.localRotation = Quaternion.identity;
                // Lets receivers such as CustomCharacterController.SetupAnimation pick up the new
                // Animator before the mesh is transferred and the source is destroyed.
                gameObject.BroadcastMessage("SetupAnimation");
                AvatarMeshHelper.TransferMesh(avatar, gameObject);
                Destroy(avatar);
            };
            avatarLoader.LoadAvatar(avatarGLB);
        }
    }

    /// <summary>
    /// Change the actor's avatar.
    /// </summary>
    private void GetAvatarUrl()
    {
        if (_node == null)
        {
            return;
        }

        string jsonData = "";

        _dbConnector.RequestRecords((result) =>
        {
            jsonData = result;
            Debug.Log(jsonData);

            // ToDictionary throws if two records share a character_id.
            var recordsDictionary = JsonConvert.DeserializeObject<List<Record>>(jsonData)
                                               .ToDictionary(record => record.character_id);

            if (recordsDictionary.ContainsKey(_node.Oid.ToString()))
            {
                foreach (var item in recordsDictionary)
                {
                    if (item.Key == _node.Oid.ToString())
                    {
                        _avatarId = item.Value.rpm;
                        LoadAvater();
                        break;
                    }
                }
            } else
            {
                _avatarId = ChooseRandomAvatar();
                // Loading waits for the write to report back and runs whatever its callback
                // argument holds.
                _dbConnector.UpdateRequest(_node.Oid.ToString(), _avatarId, _planet, (e) => { LoadAvater(); });
            }
        });
    }

    /// <summary>
    /// OnDestroy is called when the Avatar MonoBehaviour will be destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (avatar != null)
        {
            Destroy(avatar);
            avatar = null;
        }
    }

    private string ChooseRandomAvatar()
    {
        int index = UnityEngine.Random.Range(0, _avatarIds.Count);
        return _avatarIds[index];
    }
}

/// <summary>
/// Shape of one record in the connector's JSON array; only character_id and rpm are read here.
/// </summary>
public class Record
{
    public string created;
    public string character_id;
    public string rpm;
    public string planet;
    public string updated;
}
