/*
 * Drives a platform-by-platform puzzle level on an isometric grid by overriding the base level
 * controller's hooks for platform changes, spawning, ground checks, character arrival, activators
 * and pushed obstacles. Moving to the next platform is split in two: NextPlatform starts a
 * fade-out, and FinishNextPlatform runs as its callback before the base advance. Ground tiles
 * tagged TAG_GROUND_HADES get cloud effects switched on or off around the character through queued
 * render actions. Pushed trash is briefly retagged as a box tile so the base push logic moves it.
 * It then either falls or hits spikes, which queues a platform reset, or is eaten by a trash hole,
 * which counts down trashManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
public class PELevelControllerHades : PELevelController
{
	/// <summary>
	/// Fades the scene out between platforms and fades it back in on spawn.
	/// </summary>
	public PEHadesTransition hadesTransition;
	/// <summary>
	/// Tracks the trash count; its results decide whether the platform is reset or changed.
	/// </summary>
	public PETrashManager trashManager;
	/// <summary>
	/// Stopped with StopEmitting when the platform changes, so live particles finish their
	/// lifetime.
	/// </summary>
	public GameObject finalParticule;
	/// <summary>
	/// Restarted on each platform change and reset; StopAmbiantParticle clears it at once.
	/// </summary>
	public GameObject ambiantParticle;
	/// <summary>
	/// May be unassigned; every use here checks for null first.
	/// </summary>
	public PEDesaturateFadePostProcess desaturateScript;

	public override void Awake ()
	{
		base.Awake ();
	}

	public override void NextPlatform ()
	{
		// Last-platform test, e.g. with 3 platforms and currentPlatform 2, 2 + 1 == 3 ends the
		// game instead of fading to a next platform.
		if (currentPlatform + 1 == platformList.Length) {
			//game finished
			gameController.SetHadesFinished(true);
			PEAchievementManager.Instance.CheckAndUnlockAchievement (PEValuesMapping.ACH_CLEAR_CLEAN);
			gui.SetNextSceneToLoad(PEValuesMapping.SCENENAME_HADES_CINEMATIC_END);
			gui.FadeIn();

		} else {
			// The desaturation and ambient particles are restored before the fade-out starts, so
			// the next platform begins undimmed.
			if(desaturateScript != null){
				desaturateScript.ResetDesaturation();
			}
			StartAmbiantParticle();
			// FinishNextPlatform runs only once the fade-out completes, so the background swap
			// happens while the scene is hidden.
			hadesTransition.FadeSceneOut (FinishNextPlatform);
		}
	}

	public void FinishNextPlatform(){
		// currentPlatform + 1 is read before base.NextPlatform runs, so the background index
		// chosen is the next platform's index.
		background.GetComponent<PEHadesBackgroundsManager> ().ChangeBackground (currentPlatform + 1);
		StopEndParticle();
		base.NextPlatform ();
	}

	protected override void SpawnACharacter (bool initSpawn)
	{

		// No fade-in in solution mode.
		if (!gameController.IsSolutionModeOn ()) {
			hadesTransition.FadeSceneIn (null);
		}
		base.SpawnACharacter (initSpawn);
		// On the very first spawn of the first platform, the queued render actions are replaced by
		// the start idle animation. The non-short-circuit & still evaluates both operands.
		if (currentPlatform == 0 & initSpawn) {
			((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo> ().GetElementActions ())
				.RemoveAllRenderAction ();
			((PEMainCharacter)currentPlayableCharacter.GetComponent<PEElementInfo> ().GetElementActions ())
				.AddRenderAction (PEMainCharacter.GetAnimationActionStartIdle (0));

		}
		PEElementInfo playerInfo = currentPlayableCharacter.GetComponent<PEElementInfo>();
		// The ground under the player's non-simulated position; its eight neighbouring hades tiles
		// get their cloud effect turned on.
		PEElementInfo floorUnderPlayerInfo = GetBelowElement(playerInfo.GetComponent<PEElementInfo>(),false,PEValuesMapping.TAG_CORPS,false);
		List<PEElementInfo> floorNeighbourList = getNeighbourHadesTransparentGrounds(floorUnderPlayerInfo);
		foreach(PEElementInfo floorInfo in floorNeighbourList){
			((PEHadesTransparentGroundTile)floorInfo.GetElementActions())
				.AddRenderAction(PEHadesTransparentGroundTile.GetCloudEffectActivation(true, 0));
		}

	}


	protected override bool CheckGroundStat (PEElementInfo info, Vector3 direction, bool simulated)
	{
		// Maps the ground state to a yes/no move answer. NoGround blocks characters but lets other
		// elements move, for example off an edge.
		GroundStates nextCaseState = CheckWakableGround (info, direction, simulated);
		if (nextCaseState == GroundStates.Blokage) {
			return false;
		} else if (nextCaseState == GroundStates.Wakable) {
			return true;
		} else if (nextCaseState == GroundStates.NoGround) {
			if (info.tag == PEValuesMapping.TAG_CHARACTER) {
				return false;
			} else {
				return true;
			}
		}
		// Reached only if CheckWakableGround returns a state outside the three handled above; the
		// move is then refused.
		PEDebugUtils.LogError (GetType (), "CheckWakableGround for : " 
			+ info.gameObject.gameObject.name + " do not returned walid ground state, should not happend !");
		return false;
	}
	protected override PELevelController.GroundStates CheckWakableGround (PEElementInfo upperElement, Vector3 direction, bool simulated)
	{
		// Reads the floor under the element, then the cell one step along direction at that
		// floor's level, i.e. the floor the element would stand on.
		PEElementInfo floorBelow = GetBelowElement (upperElement, simulated, "", false);
		if (floorBelow != null) {
			PEElementInfo floorInfo = GetInfoForCoordinate (floorBelow.gameObject.gameObject.GetComponent<IsoTransform> ().Position 
				+ direction , false, "", false);
			if (floorInfo != null) {
				// Hades ground is walkable only for characters; for any other element it counts as
				// NoGround, which CheckGroundStat lets through.
				if (floorInfo.tag == PEValuesMapping.TAG_GROUND_HADES && upperElement.tag == PEValuesMapping.TAG_CHARACTER) {
					return GroundStates.Wakable;
				} else if (floorInfo.tag == PEValuesMapping.TAG_GROUND_HADES) {
					return GroundStates.NoGround;
				} else if (!floorInfo.IsMarkedForDestruction () && floorInfo.CanWalkOn () ) {
					return GroundStates.Wakable;
				} else {
					return GroundStates.Blokage;
				}
			}
			return GroundStates.NoGround;
		} else {
			return GroundStates.NoGround;
		}
	}


	protected override bool CheckAndApplyCharacterArrivalGround (GameObject character, Vector3 characterMoveDirection, bool makeMove, ref PERenderAction currentCharacterMove, bool nonPlayerMove = false)
	{
		PEMainCharacter playerInfo = ((PEMainCharacter)character.GetComponent<PEElementInfo> ().GetElementActions ());

		// A trash hole under the simulated position is queued to close, and one under the current,
		// non-simulated position is queued to open.
		PEElementInfo floor = GetBelowElement(character.GetComponent<PEElementInfo>(),true,PEValuesMapping.TAG_CORPS,false);
		if (floor != null) {
			if (floor.tag == PEValuesMapping.TAG_TRASH_HOLE) {
				((PETrashHoleElement)floor.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleClose (0));
			}
		}

		floor = GetBelowElement(character.GetComponent<PEElementInfo>(),false,PEValuesMapping.TAG_CORPS,false);

		if (floor != null) {
			if (floor.tag == PEValuesMapping.TAG_TRASH_HOLE) {
				((PETrashHoleElement)floor.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleOpen (0));
				
			}
		}
		List<PEElementInfo> floorNeighbourList = new List<PEElementInfo> ();

		if (makeMove) {
			// For a real move, the hades tiles behind the current floor have their cloud effect
			// switched off. These are the cell opposite the move direction and its two side cells.
			floor = GetBelowElement(character.GetComponent<PEElementInfo>(),false,"",false);
			List<PEElementInfo> neighbourlist = new List<PEElementInfo>();
			PEElementInfo floorInfo;
			floorInfo = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + PEDirections.GetOpposedDirection(characterMoveDirection), false, PEValuesMapping.TAG_GROUND_HADES,true);

			PEElementInfo sideFloor;
			PEElementInfo sideFloor2;
			// If the opposed direction is Nord or Sud, the side cells are offset by Est and West;
			// otherwise by Nord and Sud.
			if (PEDirections.GetOpposedDirection(characterMoveDirection) == PEDirections.Nord || PEDirections.GetOpposedDirection(characterMoveDirection) == PEDirections.Sud ) {
				sideFloor = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + PEDirections.GetOpposedDirection(characterMoveDirection) + PEDirections.Est, false, PEValuesMapping.TAG_GROUND_HADES,true);
				sideFloor2 = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + PEDirections.GetOpposedDirection(characterMoveDirection) + PEDirections.West, false, PEValuesMapping.TAG_GROUND_HADES,true);
			} else {
				sideFloor = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + PEDirections.GetOpposedDirection(characterMoveDirection) + PEDirections.Nord, false, PEValuesMapping.TAG_GROUND_HADES,true);
				sideFloor2 = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + PEDirections.GetOpposedDirection(characterMoveDirection) + PEDirections.Sud, false, PEValuesMapping.TAG_GROUND_HADES,true);
			}

			if(floorInfo != null){
				neighbourlist.Add(floorInfo);
			}
			if(sideFloor != null ){
				neighbourlist.Add(sideFloor);
			}
			if(sideFloor2 != null){
				neighbourlist.Add(sideFloor2);
			}
			foreach(PEElementInfo floorNeighbourInfo in neighbourlist){
				((PEHadesTransparentGroundTile)floorNeighbourInfo.GetElementActions())
					.AddRenderAction(PEHadesTransparentGroundTile.GetCloudEffectActivation(false, 0));
			}
		}
		// The floor under the simulated position is the reference for the tiles whose clouds are
		// switched on.
		floor = GetBelowElement(character.GetComponent<PEElementInfo>(),true,PEValuesMapping.TAG_CORPS,false);

		floorNeighbourList = new List<PEElementInfo> ();
		// A real move lights only the three cells ahead: one step along the move direction plus
		// the two side cells. Without a move, all eight neighbours are lit.
		if (makeMove) {
			PEElementInfo floorInfo;
			floorInfo = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + characterMoveDirection, false, PEValuesMapping.TAG_GROUND_HADES,true);
			
			PEElementInfo sideFloor;
			PEElementInfo sideFloor2;
			if (PEDirections.GetOpposedDirection(characterMoveDirection) == PEDirections.Nord || PEDirections.GetOpposedDirection(characterMoveDirection) == PEDirections.Sud ) {
				sideFloor = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + characterMoveDirection + PEDirections.Est, false, PEValuesMapping.TAG_GROUND_HADES,true);
				sideFloor2 = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + characterMoveDirection + PEDirections.West, false, PEValuesMapping.TAG_GROUND_HADES,true);
			} else {
				sideFloor = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + characterMoveDirection + PEDirections.Nord, false, PEValuesMapping.TAG_GROUND_HADES,true);
				sideFloor2 = GetInfoForCoordinate (NormalizeCoordinate(floor, false) + characterMoveDirection + PEDirections.Sud, false, PEValuesMapping.TAG_GROUND_HADES,true);
			}
			
			if(floorInfo != null){
				floorNeighbourList.Add(floorInfo);
			}
			if(sideFloor != null ){
				floorNeighbourList.Add(sideFloor);
			}
			if(sideFloor2 != null){
				floorNeighbourList.Add(sideFloor2);
			}
		} else {
			floorNeighbourList = getNeighbourHadesTransparentGrounds (floor);
		}
		foreach(PEElementInfo floorInfo in floorNeighbourList){
			((PEHadesTransparentGroundTile)floorInfo.GetElementActions())
				.AddRenderAction(PEHadesTransparentGroundTile.GetCloudEffectActivation(true, 0));
		}

		// The move action is queued after the cloud actions, at characterMoveOrder and the shared
		// unified speed. The method always returns true.
		if (makeMove) {
			currentCharacterMove = PEGameElement.GetStandardMoveAction (characterMoveDirection, gameController.GetUnifiedSpeed (), characterMoveOrder);
			playerInfo.AddRenderAction (currentCharacterMove);

		}
		return true;
	}

	protected override void TriggerActivator (PEElementInfo activator, bool walkIn)
	{
		base.TriggerActivator (activator, walkIn);
		
		// A wrong trash count after an activator queues, on the first pylon, desaturation (7),
		// ambient particles off (8), a 1 s wait (9) and a platform reset (10). The trash count is
		// reset immediately, not when the queue plays.
		if (!trashManager.IsTrashCountRight ()) {
			PEHadesPylon currentPylon = trashManager.GetFirstPylon();
			currentPylon.AddRenderAction (PETrashElement.GetDesaturateBackground (7));
			currentPylon.AddRenderAction (PETrashElement.GetOffAmbiantLevelParticule (8));
			currentPylon.AddRenderAction (PEGameElement.GetTimeWaitAction (1.0f, 9));
			currentPylon.AddRenderAction (PEGameElement.GetResetPlatformAction (10));
			trashManager.ResetTrash ();
		}
	}

	protected override void CascadeObstacleMove (PEElementInfo pusher, Vector3 moveDirection, int multiplicator, float waitBeforeMove, bool cascade = true, PEElementInfo toMove = null)
	{
		// The element in front of the pusher, if any, decides the path: trash gets special
		// handling, anything else uses the base push plus trash-hole updates.
		PEElementInfo potentiallyMobileObject = CheckObstacleDoorFX (pusher, moveDirection, multiplicator, false);
		if (potentiallyMobileObject != null) {
			if (potentiallyMobileObject.tag == PEValuesMapping.TAG_TRASH) {

				// The tag is swapped to a box tile so the base push moves the trash like a box. It
				// is restored before returning, so later checks still see TAG_TRASH.
				string tempTag = potentiallyMobileObject.tag;
				potentiallyMobileObject.tag = PEValuesMapping.TAG_BOX_TILE;

				// Read before the base push, from the trash's pre-push position: the cell one step
				// ahead and one level down, i.e. the floor it will land on.
				PEElementInfo nextCase = GetInfoForCoordinate (NormalizeCoordinate (potentiallyMobileObject, false) + moveDirection + PEDirections.Down, false, "", false);
				
				base.CascadeObstacleMove (pusher, moveDirection, multiplicator, waitBeforeMove, cascade, toMove);
				// Destroyed or left with no floor (simulated floor 0) means the trash falls: its
				// queued actions are dropped and a fall sequence is built.
				if (potentiallyMobileObject.IsMarkedForDestruction () || potentiallyMobileObject.GetSimulatedFloor () == 0) {
					PETrashElement trashInfo = (PETrashElement)(potentiallyMobileObject.GetElementActions ());
					trashInfo.RemoveAllRenderAction ();
					Vector3 iceAccumulator = PEDirections.None;
					// Slides over consecutive ice cells. E.g. two ice cells then a gap gives
					// iceAccumulator = 2 × moveDirection, with nextCase null at the third cell.
					while(nextCase != null && nextCase.tag == PEValuesMapping.TAG_ICE_GROUND){
						iceAccumulator += moveDirection;
						nextCase = GetInfoForCoordinate (NormalizeCoordinate (potentiallyMobileObject, false) + moveDirection + iceAccumulator + PEDirections.Down, false, "", false);
					}

					// boxTileMove is a tenth of a tile. With timing 6 the trash glides 0.6 of a
					// tile past the ice at 6/10 of the unified speed. The instant move then adds
					// Down plus the remaining 0.4.
					Vector3 boxTileMove = moveDirection/10f;

					float speed = PEGameController.GetInstance ().GetUnifiedSpeed () / 10f;
					int timing = 6;
					AnimationClip goingClip = null;

					trashInfo.AddRenderAction (PEGameElement.GetStandardMoveAction (iceAccumulator + boxTileMove*timing , speed*timing , 0));

					// No cell or hades ground below means falling; any other cell means spikes.
					// The matching clip is then waited for at order 2.
					if(nextCase == null || nextCase.tag == PEValuesMapping.TAG_GROUND_HADES){
						trashInfo.AddRenderAction(PETrashElement.GetAnimationFall(1));
						goingClip = PEGameElement.GetAnimationClipNamed("Trash_Fall",trashInfo.boxAnimator);
						
					} else {
						trashInfo.AddRenderAction(PETrashElement.GetAnimationSpikes(1));
						goingClip = PEGameElement.GetAnimationClipNamed("Trash_Spike",trashInfo.boxAnimator);
					}

					trashInfo.AddRenderAction (PEGameElement.GetInstantMoveAction ( PEDirections.Down + (boxTileMove*(10-timing)), 1));
					

					trashInfo.AddRenderAction (PEGameElement.GetWaitForAnimationEnd(goingClip ,trashInfo.boxAnimator,2));

					// Same reset sequence as a wrong trash count: desaturate, particles off, 1 s
					// wait, platform reset.
					trashInfo.AddRenderAction (PETrashElement.GetDesaturateBackground (7));
					trashInfo.AddRenderAction (PETrashElement.GetOffAmbiantLevelParticule (8));
					trashInfo.AddRenderAction (PEGameElement.GetTimeWaitAction (1.0f, 9));
					trashInfo.AddRenderAction (PEGameElement.GetResetPlatformAction (10));
					trashManager.ResetTrash();

				} else if (nextCase != null) {
					// After sliding over ice, the landing cell is looked up again under the
					// trash's simulated location.
					if (nextCase.tag == PEValuesMapping.TAG_ICE_GROUND) {
						nextCase = GetInfoForCoordinate (potentiallyMobileObject.GetSimulatedLocation () + PEDirections.Down, false, "", false);
					}
					// A trash hole eats the trash: hole eat at 3, destroy animation at 5, a wait
					// on that clip at 6, and the trash is marked for destruction.
					if (nextCase.tag == PEValuesMapping.TAG_TRASH_HOLE) {
						((PETrashHoleElement)nextCase.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleEat (3));


						((PETrashElement)potentiallyMobileObject.GetElementActions ()).AddRenderAction (PETrashElement.GetAnimationDestroy (5));

						AnimationClip boxHoleEatClipR = PEGameElement.GetAnimationClipNamed ("Trash_Destroy", ((PETrashElement)potentiallyMobileObject.GetElementActions ()).boxAnimator);
						((PETrashElement)potentiallyMobileObject.GetElementActions ()).AddRenderAction (PEGameElement.GetWaitForAnimationEnd (boxHoleEatClipR, ((PETrashElement)potentiallyMobileObject.GetElementActions ()).boxAnimator, 6));

						potentiallyMobileObject.MarkForDestruction (false);

						// When RemoveATrash returns true, the hole closes at 4 and the end
						// particles, a 1 s wait and a platform change are queued on the trash.
						if(trashManager.RemoveATrash()){
							((PETrashHoleElement)nextCase.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleClose (4));
							((PETrashElement)potentiallyMobileObject.GetElementActions ()).AddRenderAction (PETrashElement.GetStartEndLevelParticule (5));
							((PETrashElement)potentiallyMobileObject.GetElementActions ()).AddRenderAction (PEGameElement.GetTimeWaitAction (1f, 6));
							((PETrashElement)potentiallyMobileObject.GetElementActions ()).AddRenderAction (PEGameElement.GetChangePlatformEvent (7));
						}
					}
				}
				potentiallyMobileObject.tag = tempTag;

				return;
			} else {
				base.CascadeObstacleMove (pusher, moveDirection, multiplicator, waitBeforeMove, cascade, toMove);
				// For non-trash obstacles the hole updates mirror the character ones: close under
				// the simulated position, open under the current one.
				PEElementInfo floor = GetBelowElement(potentiallyMobileObject.GetComponent<PEElementInfo>(),true,PEValuesMapping.TAG_CORPS,false);
				if (floor != null) {
					if (floor.tag == PEValuesMapping.TAG_TRASH_HOLE) {
						((PETrashHoleElement)floor.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleClose (1));
					}
				}

				floor = GetBelowElement(potentiallyMobileObject.GetComponent<PEElementInfo>(),false,PEValuesMapping.TAG_CORPS,false);

				if (floor != null) {
					if (floor.tag == PEValuesMapping.TAG_TRASH_HOLE) {
						((PETrashHoleElement)floor.GetElementActions ()).AddRenderAction (PETrashHoleElement.GetAnimationHoleOpen (0));
						
					}
				}
			}
		}
	}

	public override void ResetCurrentPlatform(){
		// Same visual restore as a platform change, done before the base reset runs.
		if(desaturateScript != null){
			desaturateScript.ResetDesaturation();
		}
		StartAmbiantParticle();
		base.ResetCurrentPlatform ();
	}


	public void StopAmbiantParticle(){
		ParticleSystem[] systemLst = ambiantParticle.GetComponentsInChildren<ParticleSystem> ();
		foreach(ParticleSystem particleSystem in systemLst){
			// StopEmittingAndClear removes live particles at once, unlike StopEndParticle, which
			// lets them finish.
			particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
		}

	}

	public void StartAmbiantParticle(){
		ParticleSystem[] systemLst = ambiantParticle.GetComponentsInChildren<ParticleSystem> ();

		foreach(ParticleSystem particleSystem in systemLst){
			particleSystem.Play();
		}
	}


	public void StopEndParticle(){
		ParticleSystem[] systemLst = finalParticule.GetComponentsInChildren<ParticleSystem> ();
		foreach(ParticleSystem particleSystem in systemLst){
			particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}

	}
	public void StartEndParticle(){
		ParticleSystem[] systemLst = finalParticule.GetComponentsInChildren<ParticleSystem> ();
		foreach(ParticleSystem particleSystem in systemLst){
			particleSystem.Play();
		}
	}

	/// <summary>
	/// Collects the up to eight hades tiles around the ground's normalized cell: Nord, Nord-Est,
	/// Nord-West, Est, West, Sud, Sud-Est, Sud-West. Cells not found are skipped, so the list may
	/// be empty.
	/// </summary>
	private List<PEElementInfo> getNeighbourHadesTransparentGrounds(PEElementInfo ground){
		List<PEElementInfo> neighbourGrounds = new List<PEElementInfo> ();
		PEElementInfo floorInfo;
		floorInfo = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Nord, false, PEValuesMapping.TAG_GROUND_HADES,true);
		
		PEElementInfo sideFloor;
		PEElementInfo sideFloor2;
		sideFloor = GetInfoForCoordinate (NormalizeCoordinate(ground, false) +  PEDirections.Nord + PEDirections.Est, false, PEValuesMapping.TAG_GROUND_HADES,true);
		sideFloor2 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Nord + PEDirections.West, false, PEValuesMapping.TAG_GROUND_HADES,true);

		PEElementInfo floorInfo2;
		floorInfo2 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Est, false, PEValuesMapping.TAG_GROUND_HADES,true);

		PEElementInfo floorInfo3;
		floorInfo3 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.West, false, PEValuesMapping.TAG_GROUND_HADES,true);

		PEElementInfo floorInfo4;
		floorInfo4 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Sud, false, PEValuesMapping.TAG_GROUND_HADES,true);
		
		PEElementInfo sideFloor4;
		PEElementInfo sideFloor5;

		sideFloor4 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Sud + PEDirections.Est, false, PEValuesMapping.TAG_GROUND_HADES,true);
		sideFloor5 = GetInfoForCoordinate (NormalizeCoordinate(ground, false) + PEDirections.Sud + PEDirections.West, false, PEValuesMapping.TAG_GROUND_HADES,true);



		if(floorInfo != null){
			neighbourGrounds.Add(floorInfo);
		}
		if(sideFloor != null ){
			neighbourGrounds.Add(sideFloor);
		}
		if(sideFloor2 != null){
			neighbourGrounds.Add(sideFloor2);
		}


		if(floorInfo2 != null){
			neighbourGrounds.Add(floorInfo2);
		}

		if(floorInfo3 != null){
			neighbourGrounds.Add(floorInfo3);
		}

		if(floorInfo4 != null){
			neighbourGrounds.Add(floorInfo4);
		}

		if(sideFloor4 != null ){
			neighbourGrounds.Add(sideFloor4);
		}
		if(sideFloor5 != null){
			neighbourGrounds.Add(sideFloor5);
		}

		return neighbourGrounds;
	}

}
