// Replacement of the Ready Player Me avatar loader that the scripts call.
using System;
using UnityEngine;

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

		public void LoadAvatar(string url) { }
	}

	public static class ApplicationData
	{
		public static void Log() { }
	}

	public static class AvatarAnimationHelper
	{
		public static void SetupAnimator(AvatarMetadata metadata, GameObject avatar) { }
	}

	public static class AvatarMeshHelper
	{
		public static void TransferMesh(GameObject source, GameObject target) { }
	}
}
