/*
 * Gathers the enumerations, delegate signatures and one small struct that the client's interface,
 * combat, building and character code share. None of these types holds logic. No enum here sets
 * explicit values, so members number from zero in declaration order. Reordering or inserting a
 * member therefore changes the number behind every later member wherever a value is kept or passed
 * as an int. The delegates fix the callback shapes for clicks, confirmations, menus, and item,
 * auction and recipe responses. Three enums are internal, so they are visible only inside this
 * assembly.
 */
using System;

namespace Atavism
{
	public enum ActionType { Ability, Item, None }

	public enum ActivatableType { Item, Ability, Bag, Action, Other }

	public delegate void AdminChooseEntryClicked(int id);

	/// <summary>
	/// Member names are mostly lowercase or camelCase, so text matched against ToString() or
	/// Enum.Parse must use that exact casing.
	/// </summary>
	public enum AtavismGuildRankPermission
	{
		chat,
		invite,
		kick,
		promote,
		demote,
		setmotd,
		disband,
		addRank,
		editRank,
		editPublic,
		delRank,
		claimAdd,
		claimEdit,
		claimAction,
		levelUp,
		whAdd,
		whGet,
	}

	/// <summary>
	/// Values run from Water = 0 to Sanctuary = 7 in declaration order.
	/// </summary>
	public enum AtavismRegionType
	{
		Water,
		Dismount,
		Teleport,
		ApplyEffect,
		StartQuest,
		CompleteTask,
		PvP,
		Sanctuary,
	}

	public delegate void AuctionResponse(Auction auction);

	public enum BagOverflowExpandDirection { Left, Right }

	/// <summary>
	/// These are single values, not bit flags. UpperAndLowerArms is its own value 2, and UpperArms
	/// | LowerArms gives 1 | 3 = 3, which is LowerArms, so each combination needs its own member.
	/// </summary>
	public enum BodyPartDisables
	{
		None,
		UpperArms,
		UpperAndLowerArms,
		LowerArms,
		Hands,
		Torso,
		Hips,
		LowerLegs,
		Head,
		Helmet,
		Cape,
		Feet,
		Face,
	}

	public enum BuildObjectPlacementType { Terrain, Floor, TerrainOrFloor, Wall, Ceiling }

	internal enum ChatWindowView { Chat, EventLog, CombatLog, Group, Guild, Whisper }

	public delegate void ClaimObjectProgressUpdate();
	public delegate void CommandHandler(string args);
	public delegate void ConfirmationResponse(object confirmObject, bool accepted);
	public delegate void ConfirmationResponseMulti(object[] confirmObject, bool accepted);

	public enum CoordAnimationType { AnimationLegacy, AnimationMecalim }

	public enum CoordObjectType { AnimationLegacy, AnimationMecalim, Projectile }

	/// <summary>
	/// None is last (12), not zero, so a field of this type that was never set reads as Anvil.
	/// </summary>
	public enum CraftingStationType
	{
		Anvil,
		Smelter,
		Pot,
		Cauldron,
		Oven,
		Loom,
		Sewing,
		Tannery,
		Masonry,
		Alchemy,
		Desk,
		Sawmill,
		None,
	}

	public enum CreationState { Body, Head, Face, Hair }

	/// <summary>
	/// Each action is followed by its _Error variant, so the error value is the action plus one,
	/// for example Cast 1 and Cast_Error 2. Default is 13, and an unset value reads as resourceNode
	/// (0).
	/// </summary>
	public enum CursorState
	{
		resourceNode,
		Cast,
		Cast_Error,
		Speak,
		Speak_Error,
		Attack,
		Attack_Error,
		Loot,
		Loot_Error,
		Skin,
		Skin_Error,
		Socket,
		Socket_Error,
		Default,
	}

	public delegate void DialogueButtonFunction();

	public enum DodgeDirectionEnum { CharacterDirection, CameraForward, CameraBackward }

	public enum DraggableBehaviour { Standard, SourceOnly, Reference, Temporary }

	public enum EquipDisplayType { AttachedObject, ActivatedModel, BaseTextureSwap, ModularArmor }

	public enum GearType { AttachedObjectArmor, AttachedObjectWeapon }

	/// <summary>
	/// Combinations are separate members, not flags. HairEyebrows is 4, while Hair | Eyebrows gives
	/// 1 | 2 = 3, which is Beard.
	/// </summary>
	public enum HeadDisables
	{
		None,
		Hair,
		Eyebrows,
		Beard,
		HairEyebrows,
		HairBeard,
		BeardEyebrows,
		HairEyebrowsBeard,
	}

	public delegate void InventoryAuctionResponse(AtavismInventoryItem item);
	public delegate void ItemClickedOverride(AtavismInventoryItem item);

	public enum ItemEffect { Pulsing, Fade, None }

	public enum ItemPickupButton { Left, Right }

	public delegate void ItemResponse(AtavismInventoryItem item);

	public enum KeyControlType { Movement, Window }

	public enum LoadingType { Async, Fake }

	public enum LoginState { Login, Register, Authenticating, CharacterSelect, CharacterCreate }

	public delegate void MenuResponse(string category, string value, string nested);

	/// <summary>
	/// None is 5 and Disabled is 6, so an unset value reads as Menu.
	/// </summary>
	public enum MobCreationState
	{
		Menu,
		SelectTemplate,
		SpawnMob,
		SelectSpawn,
		EditSpawn,
		None,
		Disabled,
	}

	/// <summary>
	/// None is last (9), so an unset value reads as MobTemplate.
	/// </summary>
	public enum MobPropertySelectState
	{
		MobTemplate,
		AlternateMobTemplate,
		StartQuest,
		EndQuest,
		StartDialogue,
		MerchantTable,
		SelectPatrolPath,
		CreatePatrolPath,
		SpawnPositioning,
		None,
	}

	public enum MobSoundEvent { Response, Death, Aggro, Attack, Jump }

	public enum ModularMaterialSwap
	{
		internalMat,
		internalHandsMat,
		internalLowerArmsMat,
		internalUpperArmsMat,
		internalTorsoMat,
		internalHipsMat,
		internalHelmetMat,
		internalLowerLegsMat,
		internalFeetMat,
		internalHeadMat,
		internalHairMat,
		internalMouthMat,
		internalEyeMat,
		internalBeardMat,
		internalEyebrowMat,
	}

	[Serializable]
	public enum ModularSockets
	{
		Hands,
		Shoulder,
		Elbow,
		Torso,
		Head,
		HeadCovering,
		Hips,
		Knee,
		Feet,
	}

	public enum MouseWheelBuildMode { Rotate, MoveVertical }

	public delegate void OnItemClicked(AtavismInventoryItem item);
	public delegate void OnPanelClose();

	/// <summary>
	/// As a struct it is copied on assignment, so changing a copy leaves the original alone. Its
	/// default has a null name and an id of 0.
	/// </summary>
	public struct OptionChoice
	{
		public string name;
		public int id;
	}

	public enum PortraitType { Prefab, Class, Custom }

	internal enum ProjectileState { Setup, Moving, Hit }

	public delegate void RecipeResponse(AtavismCraftingRecipe auction);

	public enum SceneSkipType { None, Button, Instant, InstantComplete, AnyKey }

	internal enum SpawnState { Setup, Spawn, Hit }

	public enum TargetSubType { Enemy, Friendly, Friendly_Or_Enemy, Self, All }

	public enum TargetType { Ground, All, AoE, Group, Location, Single_Target }

	public delegate void UGUIActivatableClickedOverride(UGUIAtavismActivatable activatable);

	/// <summary>
	/// None is last (10), so an unset value reads as PlaceItem rather than None.
	/// </summary>
	public enum WorldBuildingState
	{
		PlaceItem,
		SelectItem,
		EditItem,
		MoveItem,
		SellClaim,
		PurchaseClaim,
		CreateClaim,
		CreateObject,
		Standard,
		Admin,
		None,
	}

	[Serializable]
	public enum searchType { Type, SubType, Slot }
}
