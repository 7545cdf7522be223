/*
 * Loads the platforms ahead as additive scenes, answers grid queries over currentPlatformMap,
 * checks moves, plays Cerberus' attack turn and starts the good end. Platforms ahead go on the
 * next or under layers. Only on the current layer are elements registered in the map and
 * initialized. Grid queries snap each element's IsoTransform position, or its simulated location
 * and floor, to a cell with NormalizeCoordinate and compare cells within a tolerance, so the same
 * lookups serve the real state and the turn being simulated. CamerasMove and FadePlatform advance
 * by time on each call and report when they are over, so callers repeat them until then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Assets.UltimateIsometricToolkit.Scripts.Core;

public partial class PELevelController : MonoBehaviour
{
	/// <summary>
	/// NoGround: nothing below the target cell; Blokage: something below, but none of it walkable;
	/// Wakable: at least one walkable element below.
	/// </summary>
	public enum GroundStates { Blokage, Wakable, NoGround };

	//Render orders of the character's move, the other elements' actions are placed around them
	protected int characterMoveOrder = 2;
	/// <summary>
	/// The walk start plays one order before the character's move, and the walk stop one order
	/// after it.
	/// </summary>
	private int characterStartWalkOrder = 1;
	private int characterStopWalkOrder = 3;

	public float fireStartTime = 0.3f;
	public float fireAddTime = 0.2f;

	//Floors between two successive platforms (they lie under each other)
	public int yOffsetTiles = -10;
	/// <summary>
	/// Counts the current platform, so at most maxPlatformAtOnce - 1 platforms are loaded ahead.
	/// </summary>
	public int maxPlatformAtOnce = 3;
	public Color underTint = new Color(0.4f, 0.4f, 0.4f, 1f);
	public int resetCountBeforHelp = 3;

	private bool camerasMoveFirstPass = true;
	private int cerberCycle = 1;

	/// <summary>
	/// The first platform scene is loaded : set it up like after a reset, and load the next platforms.
	/// </summary>
	public void Init(AsyncOperation op)
	{
		// For example, with currentPlatform 0, maxPlatformAtOnce 3 and five platforms, platform 1
		// goes on the next layer and platform 2 on the under layer; the loop also stops at the end
		// of platformList.
		for (int i = 1; i < maxPlatformAtOnce && currentPlatform + i < platformList.Length; i++)
		{
			LoadPlatformAhead(currentPlatform + i, i == 1 ? PEValuesMapping.LAYER_NEXT : PEValuesMapping.LAYER_UNDER);
		}
		ResetSceneReloaded(op);
		PEMusicManager.GetInstance().PlayMusicFor(gameObject.scene.name);
	}

	private void LoadPlatformAhead(int platformIndex, string layerName)
	{
		string sceneName = platformList[platformIndex];
		// The layer is set in the completion callback because the scene's root objects only exist
		// once the load is done.
		SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive).completed += (AsyncOperation loaded) =>
		{
			SetElementsSceneForLayer(sceneName, layerName, true, platformIndex);
			KillSceneParticules(sceneName, false);
		};
	}

	/// <summary>
	/// Puts every object of a platform scene on a layer (the scene holds its objects at their place under the previous platforms).
	/// On the current layer, its elements are registered in the map and initialized.
	/// </summary>
	private void SetElementsSceneForLayer(string sceneName, string layerName, bool justLoaded, int platformIndex)
	{
		Scene scene = SceneManager.GetSceneByName(sceneName);
		// A scene that is not loaded only logs a warning, and nothing is changed.
		if (!scene.IsValid())
		{
			PEDebugUtils.LogWarning(GetType(), "Platform scene not loaded : " + sceneName);
			return;
		}
		GameObject[] roots = scene.GetRootGameObjects();
		int layer = LayerMask.NameToLayer(layerName);

		foreach (GameObject root in roots)
		{
			SetLayerRecursively(root, layer);
		}

		if (layerName == PEValuesMapping.LAYER_CURRENT)
		{
			List<PEElementInfo> newElements = new List<PEElementInfo>();
			foreach (GameObject root in roots)
			{
				foreach (PEElementInfo info in root.GetComponentsInChildren<PEElementInfo>())
				{
					// Already registered elements are skipped, so running this again on the
					// current scene neither duplicates them in the map nor initializes them twice.
					if (currentPlatformMap.Contains(info))
					{
						continue;
					}
					// Both parts are needed: grid lookups read the IsoTransform, and the
					// initialization below calls the game element.
					if (info.GetElementActions() == null || info.GetComponent<IsoTransform>() == null)
					{
						PEDebugUtils.LogWarning(GetType(), "Element without game element or IsoTransform ignored : " + info.gameObject.name);
						continue;
					}
					// The simulated state starts from the real position and floor, so the first
					// simulated turn begins where the element stands.
					info.SetSimulatedLocation(info.GetComponent<IsoTransform>().Position);
					info.SetSimulatedFloor(info.Floor);
					currentPlatformMap.Add(info);
					newElements.Add(info);
				}
			}
			// Initialization runs after the loop, so every element of the scene is already in
			// currentPlatformMap when any of them is initialized.
			foreach (PEElementInfo info in newElements)
			{
				info.GetElementActions().Initialize();
			}
		}
	}

	/// <summary>
	/// Moves the cameras to the place and size of a platform. Returns true when arrived.
	/// </summary>
	private bool CamerasMove(int platformIndex, bool immediate)
	{
		// Nothing to animate here: another system moves the cameras, or there is no offset for
		// this platform, so the move counts as arrived.
		if (thirdPartyCameraMove || camerasOffsets == null || platformIndex >= camerasOffsets.Count)
		{
			return true;
		}
		// Each platform lies yOffsetTiles floors below the previous one; for example, with
		// yOffsetTiles -10 and a snap y of 0.5, platform 2 is 10 units lower, plus its own offset.
		float yPlatform = yOffsetTiles * gameController.GetSnapDistances().y;
		Vector3 target = camerasOriginalPosition + camerasOffsets[platformIndex] + new Vector3(0f, yPlatform * platformIndex, 0f);
		IsoTransform camerasIso = cameras.GetComponent<IsoTransform>();
		Camera cam = GetCamera();

		if (immediate)
		{
			camerasIso.Position = target;
			if (cam != null)
			{
				cam.orthographicSize = camerasSizes[platformIndex];
			}
			// Re-arms the first pass, so the next animated move records its own start time and
			// size.
			camerasMoveFirstPass = true;
			return true;
		}

		// The first call of a move records its start time and size; later calls interpolate from
		// them until progress reaches 1.
		if (camerasMoveFirstPass)
		{
			camerasMoveStartTime = Time.time;
			camerasStartSize = cam != null ? cam.orthographicSize : camerasSizes[platformIndex];
			camerasMoveFirstPass = false;
		}

		// The move starts from the previous platform's place; for platform 0 the start equals the
		// target, so only the camera size animates.
		Vector3 start = target;
		if (platformIndex > 0)
		{
			start = camerasOriginalPosition + camerasOffsets[platformIndex - 1] + new Vector3(0f, yPlatform * (platformIndex - 1), 0f);
		}
		// The move takes 0.1 s in start choice mode and 1 s otherwise.
		float duration = gameController.IsStartChoiceModeOn() ? 0.1f : 1f;
		float progress = Mathf.Clamp01((Time.time - camerasMoveStartTime) / duration);
		camerasIso.Position = Vector3.Lerp(start, target, progress);
		if (cam != null)
		{
			cam.orthographicSize = Mathf.Lerp(camerasStartSize, camerasSizes[platformIndex], progress);
		}
		return progress >= 1f;
	}

	/// <summary>
	/// Fades the sprites of a platform scene. Returns 0 when the fade is over.
	/// </summary>
	private int FadePlatform(string sceneName, bool fadeOut, float startTime, float duration)
	{
		// The renderers are gathered on the first call of a fade and reused until it ends, when
		// the cache is cleared for the next fade.
		if (spRends == null)
		{
			List<SpriteRenderer> renderers = new List<SpriteRenderer>();
			Scene scene = SceneManager.GetSceneByName(sceneName);
			if (scene.IsValid())
			{
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					renderers.AddRange(root.GetComponentsInChildren<SpriteRenderer>());
				}
			}
			spRends = renderers.ToArray();
		}

		// A duration of zero or less ends the fade at once.
		float progress = duration > 0f ? Mathf.Clamp01((Time.time - startTime) / duration) : 1f;
		float alpha = fadeOut ? 1f - progress : progress;
		foreach (SpriteRenderer sr in spRends)
		{
			if (sr != null)
			{
				Color c = sr.color;
				c.a = alpha;
				sr.color = c;
			}
		}

		if (progress >= 1f)
		{
			spRends = null;
			return 0;
		}
		// The result is non-zero while the fade runs, at least 1 even for a scene without sprites,
		// so a caller waiting for 0 waits the whole duration.
		return Mathf.Max(1, spRends.Length);
	}

	private void DisableAnimatorRecursively(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		Animator animator = obj.GetComponent<Animator>();
		if (animator != null)
		{
			animator.enabled = false;
		}
		foreach (Transform child in obj.transform)
		{
			DisableAnimatorRecursively(child.gameObject);
		}
	}

	/// <summary>
	/// True for actions rendered at or before the character's move.
	/// </summary>
	private bool LEThanCharacterMoveRA(PERenderAction action)
	{
		return action.GetActionOrder() <= characterMoveOrder;
	}

	//---- GRID :

	/// <summary>
	/// Grid coordinate of an element (real or simulated) : x and z on the grid steps, y from its floor on the current platform.
	/// </summary>
	protected Vector3 NormalizeCoordinate(PEElementInfo element, bool simulated = false)
	{
		Vector3 snap = gameController.GetSnapDistances();
		Vector3 location;
		int elementFloor;
		if (simulated)
		{
			location = element.GetSimulatedLocation();
			elementFloor = element.GetSimulatedFloor();
		}
		else
		{
			location = element.GetComponent<IsoTransform>().Position;
			elementFloor = element.Floor;
		}
		// y uses the current platform's offset. For example, floor 2 with snap.y 0.5,
		// currentPlatform 1, yOffsetTiles -10 and a platform offset of 0 gives 1 - 5 + 0 = -4.
		float y = elementFloor * snap.y + currentPlatform * (yOffsetTiles * snap.y) + platformPositionOffsets[currentPlatform] * snap.y;
		// x and z snap to the nearest grid step; for example, x 1.26 with snap.x 0.5 gives
		// Round(2.52) = 3, so 1.5.
		return new Vector3(Mathf.Round(location.x / snap.x) * snap.x, y, Mathf.Round(location.z / snap.z) * snap.z);
	}

	private bool IsSameCell(Vector3 a, Vector3 b)
	{
		// The 0.1 tolerance absorbs float error left by snapping and offsets.
		return Mathf.Abs(a.x - b.x) < 0.1f && Mathf.Abs(a.y - b.y) < 0.1f && Mathf.Abs(a.z - b.z) < 0.1f;
	}

	/// <summary>
	/// The elements of the map at a coordinate, but those marked for destruction (kept only for their last animations).
	/// A tag keeps only the elements with it (onlyWithTag) or all but them.
	/// </summary>
	private List<PEElementInfo> GetInfosForCoordinate(Vector3 coordinate, bool simulated, string tag = "", bool onlyWithTag = false)
	{
		List<PEElementInfo> result = new List<PEElementInfo>();
		foreach (PEElementInfo info in currentPlatformMap)
		{
			// Null, inactive, cosmetic, destruction-marked elements and elements without an
			// IsoTransform never occupy a cell.
			if (info == null || !info.gameObject.activeInHierarchy || info.isCosmeticOnly() || info.IsMarkedForDestruction() || info.GetComponent<IsoTransform>() == null)
			{
				continue;
			}
			// An empty tag means no filter; otherwise onlyWithTag true keeps only that tag, and
			// false keeps everything but it.
			if (!string.IsNullOrEmpty(tag) && (info.gameObject.tag == tag) != onlyWithTag)
			{
				continue;
			}
			if (IsSameCell(NormalizeCoordinate(info, simulated), coordinate))
			{
				result.Add(info);
			}
		}
		return result;
	}

	protected PEElementInfo GetInfoForCoordinate(Vector3 coordinate, bool simulated = false, string tag = "", bool onlyWithTag = false)
	{
		List<PEElementInfo> infos = GetInfosForCoordinate(coordinate, simulated, tag, onlyWithTag);
		if (infos.Count > 0)
		{
			// When several elements share the cell, the first in map order is returned.
			return infos[0];
		}
		return null;
	}

	protected PEElementInfo GetBelowElement(PEElementInfo element, bool simulated, string tag = "", bool onlyWithTag = false)
	{
		return GetInfoForCoordinate(NormalizeCoordinate(element, simulated) + PEDirections.Down, simulated, tag, onlyWithTag);
	}

	private List<PEElementInfo> GetBelowElements(PEElementInfo element, bool simulated)
	{
		return GetInfosForCoordinate(NormalizeCoordinate(element, simulated) + PEDirections.Down, simulated);
	}

	/// <summary>
	/// The element above : fromSimulated takes the simulated place of the element, simulated the simulated places of the others.
	/// </summary>
	private PEElementInfo GetAboveElement(PEElementInfo element, bool fromSimulated = false, bool simulated = false, string tag = "", bool onlyWithTag = false)
	{
		return GetInfoForCoordinate(NormalizeCoordinate(element, fromSimulated) + PEDirections.Up, simulated, tag, onlyWithTag);
	}

	private List<PEElementInfo> GetAboveElements(PEElementInfo element, bool fromSimulated, bool simulated)
	{
		return GetInfosForCoordinate(NormalizeCoordinate(element, fromSimulated) + PEDirections.Up, simulated);
	}

	private List<PEElementInfo> GetElementInfoForTag(string tag)
	{
		List<PEElementInfo> result = new List<PEElementInfo>();
		foreach (PEElementInfo info in currentPlatformMap)
		{
			if (info != null && info.gameObject.tag == tag)
			{
				result.Add(info);
			}
		}
		return result;
	}

	private List<PEElementInfo> GetElementInfoIsStatic(bool isStatic)
	{
		List<PEElementInfo> result = new List<PEElementInfo>();
		foreach (PEElementInfo info in currentPlatformMap)
		{
			if (info != null && info.IsStatic() == isStatic)
			{
				result.Add(info);
			}
		}
		return result;
	}

	private List<PEElementInfo> GetElementInfoFloor(int floor)
	{
		List<PEElementInfo> result = new List<PEElementInfo>();
		foreach (PEElementInfo info in currentPlatformMap)
		{
			if (info != null && info.Floor == floor)
			{
				result.Add(info);
			}
		}
		return result;
	}

	protected PEElementInfo GetFirstElementWithoutTag(List<PEElementInfo> infos, string[] tagsToIgnore)
	{
		foreach (PEElementInfo info in infos)
		{
			if (info != null && System.Array.IndexOf(tagsToIgnore, info.gameObject.tag) < 0)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Can the element move one tile in the direction : no fixed obstacle (a movable one must be able to move on when pushObstacles),
	/// and a ground that does not block it.
	/// </summary>
	public bool CanMove(PEElementInfo element, Vector3 direction, bool simulated = false, bool pushObstacles = false)
	{
		if (element == null)
		{
			return false;
		}
		if (direction == PEDirections.None)
		{
			return true;
		}
		foreach (PEElementInfo obstacle in GetInfosForCoordinate(NormalizeCoordinate(element, simulated) + direction, simulated))
		{
			// The mover itself, non-obstacles and elements marked for destruction do not block.
			if (obstacle == element || !obstacle.IsAnObstacle() || obstacle.IsMarkedForDestruction())
			{
				continue;
			}
			// An open door tile does not block; a closed one is handled like any obstacle below.
			if (obstacle.gameObject.tag == PEValuesMapping.TAG_DOOR_TILE)
			{
				PEDoorTile door = obstacle.GetElementActions() as PEDoorTile;
				if (door != null && door.IsOpen())
				{
					continue;
				}
			}
			// A static obstacle blocks, as does any obstacle when pushing is off. Otherwise the
			// pushed obstacle must itself pass CanMove in the same direction, ground check
			// included, so a row of movable obstacles moves only if its last one can.
			if (obstacle.IsStatic() || !pushObstacles || !CanMove(obstacle, direction, simulated, true))
			{
				return false;
			}
		}
		// The ground is checked only once no obstacle blocks the way.
		return CheckGroundStat(element, direction, simulated);
	}

	protected virtual bool CheckGroundStat(PEElementInfo info, Vector3 direction, bool simulated)
	{
		//Without ground the element falls : the character first wobbles on the edge
		return CheckWakableGround(info, direction, simulated) != GroundStates.Blokage;
	}

	protected virtual GroundStates CheckWakableGround(PEElementInfo upperElement, Vector3 direction, bool simulated)
	{
		bool groundFound = false;
		// The ground looked at is the cell below the target cell.
		foreach (PEElementInfo ground in GetInfosForCoordinate(NormalizeCoordinate(upperElement, simulated) + PEDirections.Down + direction, simulated))
		{
			// Effect objects and elements marked for destruction are not ground.
			if (ground.IsMarkedForDestruction() || ground.gameObject.tag == PEValuesMapping.TAG_FX || ground.gameObject.tag == PEValuesMapping.TAG_FX_ARROW || ground.gameObject.tag == PEValuesMapping.TAG_CERBER_FX)
			{
				continue;
			}
			// One walkable element is enough, whatever else shares the cell.
			if (ground.CanWalkOn())
			{
				return GroundStates.Wakable;
			}
			groundFound = true;
		}
		if (groundFound)
		{
			return GroundStates.Blokage;
		}
		return GroundStates.NoGround;
	}

	//---- CERBERUS :

	/// <summary>
	/// Cerberus' turn : on its attack turns one of its heads fires its lines, killing the character standing on one of them.
	/// Returns true if the character died.
	/// </summary>
	private bool CalculateCerber()
	{
		bool characterDeath = false;
		// cerberCycle counts the calls, and Cerberus decides from it whether this turn attacks and
		// which head fires.
		if (cerber != null && cerber.IsAttackTurn(cerberCycle))
		{
			PECerberTrace.AnimatorType head = cerber.GetAttackingHead(cerberCycle);
			cerber.AddRenderAction(PECerberManager.GetAnimationAttack(head, 0));
			PEElementInfo character = currentPlayableCharacter.GetComponent<PEElementInfo>();
			// The character's simulated place is used, because it is where the turn being
			// calculated puts the character.
			Vector3 characterCoordinate = NormalizeCoordinate(character, true);

			foreach (PEElementInfo info in GetElementInfoForTag(PEValuesMapping.TAG_CERBER_FX))
			{
				PECerberTrace trace = info.GetElementActions() as PECerberTrace;
				if (trace == null || trace.currentType != head)
				{
					continue;
				}
				// If there is a character move, the line waits for it, so it fires after the move
				// renders; the wait is added once per order 0.
				if (characterMove != null && !trace.IsAWaitingActionExistForOrder(0))
				{
					trace.AddRenderAction(PEGameElement.GetStandardWaitForAction(info.gameObject.GetInstanceID().ToString(), characterMove, 0));
				}
				// The line starts at order 1, is held 0.5 s at order 2, and ends at order 3.
				trace.AddRenderAction(PECerberTrace.GetCerberLineAnimation(1));
				trace.AddRenderAction(PEGameElement.GetTimeWaitAction(0.5f, 2));
				trace.AddRenderAction(PECerberTrace.GetCerberLineAnimationEnd(3));

				// Only an element tagged as the character dies, when a line of the attacking head
				// is on its simulated cell.
				if (currentPlayableCharacter.tag == PEValuesMapping.TAG_CHARACTER && IsSameCell(NormalizeCoordinate(info), characterCoordinate))
				{
					characterDeath = true;
				}
			}

			if (characterDeath)
			{
				PEMainCharacter mainCharacter = (PEMainCharacter)character.GetElementActions();
				// The kill animation plays at characterMoveOrder + 3, which is 5 with the default
				// order, after the line end at order 3.
				mainCharacter.AddRenderAction(PEMainCharacter.GetAnimationActionKillArrow(characterMoveOrder + 3));
				mainCharacter.AddRenderAction(PEMainCharacter.GetActivationActionKillArrow());
				KillCurrentCharacter();
			}
		}
		// The cycle advances on every call, attack turn or not.
		cerberCycle++;
		return characterDeath;
	}

	public void DeactivateCerber()
	{
		if (cerber != null)
		{
			cerber.Deactivate();
		}
		cerberPresent = false;
		// Back to 1, so a Cerberus present again starts its cycle over.
		cerberCycle = 1;
	}

	//---- ENDS :

	public void GoToGoodEnd()
	{
		PEDebugUtils.FlushPatternDirection();
		// Move input is turned off before the fade, so no move starts during the transition.
		gameController.SetPlayerMoveInputActive(false);
		PEAchievementManager.Instance.CheckAndUnlockAchievement(PEValuesMapping.ACH_THE_END);

		// The next scene is set before the fade starts.
		gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_CINEMATIC_PRE_END);
		gui.FadeIn();
	}
}
