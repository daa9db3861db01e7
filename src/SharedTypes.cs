/*
 * Declares interfaces outside any namespace for account updates, mob and character control, avatar
 * access, record requests and planet orbit handling. It also declares two enums.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IAtavismDbConnector
{
	void RequestUpdateAccount(string userName);
}

public interface ICustomAtavismMobController_Abstract
{
	bool IsPlayer { get; }
	Vector3 Movement { get; }
	void ApplyJumping();
	bool Jumping { get; set; }
	float LastJumpButtonTime { get; set; }
}

public interface ICustomAvatarLoader
{
	GameObject Avatar { get; }
}

public interface ICustomCharacterController
{
	Vector3 moveDirection { get; }
	void Enable(bool val);
	void CoordAnimation(string animationName, float length);
}

public interface IDbConnector
{
	/// <summary>
	/// Results arrive through the Action&lt;string&gt; callback rather than a return value, so
	/// callers receive data only when an implementation invokes it.
	/// </summary>
	void RequestRecords(Action<string> callback);
	void UpdateRequest(string nodeId, string playerRpm, string planet, Action<string> callback);
	void GetSpecificRecordRequest(string nodeId, Action<string> callback);
}

public interface IPlanetOrbitInversion
{
	List<GameObject> Planets { get; }
	void SetPlayerReference(CustomCharacterController player);
	void SetPlanetAsStationary(GameObject planet);
	void RevertStationaryPlanet();
}

/// <summary>
/// Names keep their leading underscore, so ToString() yields strings such as "_MainTex".
/// </summary>
public enum RFX4_TextureShaderProperties
{
	_MainTex,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
	_BumpTex,
	_EmissionTex,
}

/// <summary>
/// None is 0, so an unset value means no replacement.
/// </summary>
public enum ReplacementItems
{
	None,
	Head,
	Torso,
	UpperArms,
	LowerArms,
	Hips,
	LowerLegs,
	Feet,
	Hands,
	FullBody,
}
