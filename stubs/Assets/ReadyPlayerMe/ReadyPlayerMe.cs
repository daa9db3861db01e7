// Replacement of the Ready Player Me avatar loader that the scripts call: downloads a GLB through
// the engine's web request and builds a GameObject from the nodes its JSON chunk names.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace ReadyPlayerMe.Core
{
	public class AvatarMetadata { }

	public class CompletionEventArgs : EventArgs
	{
		public GameObject Avatar { get; set; }
		public AvatarMetadata Metadata { get; set; }
	}

	public class FailureEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AvatarObjectLoader
	{
		public AvatarObjectLoader(bool useEyeAnimations) { }

		public event EventHandler<CompletionEventArgs> OnCompleted;
		public event EventHandler<FailureEventArgs> OnFailed;

		/// <summary>Returns at once; an event is raised on the main thread in a later frame.</summary>
		public async void LoadAvatar(string url)
		{
			using (var request = UnityWebRequest.Get(url))
			{
				var operation = request.SendWebRequest();
				while (!operation.isDone)
				{
					await Task.Yield();
				}
				var data = request.downloadHandler.data;
				if (request.result != UnityWebRequest.Result.Success)
				{
					OnFailed?.Invoke(this, new FailureEventArgs { Message = $"Download of {url} failed: {request.error}" });
				}
				else if (data.Length < 20 || Encoding.ASCII.GetString(data, 0, 4) != "glTF")
				{
					OnFailed?.Invoke(this, new FailureEventArgs { Message = $"{url} is not a GLB file" });
				}
				else
				{
					var json = JObject.Parse(Encoding.UTF8.GetString(data, 20, BitConverter.ToInt32(data, 12)));
					var avatar = new GameObject(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath));
					foreach (var node in json["nodes"] ?? new JArray())
					{
						var child = new GameObject((string)node["name"]);
						child.transform.SetParent(avatar.transform, false);
						if (node["mesh"] != null)
						{
							child.AddComponent<Renderer>();
						}
					}
					OnCompleted?.Invoke(this, new CompletionEventArgs { Avatar = avatar, Metadata = new AvatarMetadata() });
				}
			}
		}
	}

	public static class ApplicationData
	{
		public static void Log() => Debug.Log("Avatar loader: the project's stand-in");
	}

	public static class AvatarAnimationHelper
	{
		public static void SetupAnimator(AvatarMetadata metadata, GameObject avatar) => avatar.AddComponent<Animator>();
	}

	public static class AvatarMeshHelper
	{
		/// <summary>Moves the source's mesh children under the target, replacing ones of the same name.</summary>
		public static void TransferMesh(GameObject source, GameObject target)
		{
			foreach (Transform mesh in source.transform)
			{
				if (mesh.GetComponent<Renderer>() == null)
				{
					continue;
				}
				foreach (Transform old in target.transform)
				{
					if (old.name == mesh.name)
					{
						UnityEngine.Object.DestroyImmediate(old.gameObject);
					}
				}
				mesh.SetParent(target.transform, false);
			}
		}
	}
}
