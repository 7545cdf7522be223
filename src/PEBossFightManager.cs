using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss fight manager (on the BOSS_FIGHT_MANAGER object of the boss scene): sets the boss mode and
/// drives the PERandomKillTile of the current platform turn by turn.
/// - random kill tiles : one at a time is telegraphed, deadly randomKillDelay moves later, then the next one.
/// - pattern tiles : a wave, position after position, one position a move, then again.
/// - pattern 2 tiles (mushrooms) : grow position after position and block the way, all removed at the end of
///   the wave or when the character dies, then the wave starts again.
/// Tiles register in their Awake, for every loaded platform : they are kept by platform scene.
/// </summary>
public class PEBossFightManager : MonoBehaviour
{
	public int randomKillDelay = 2;
	public int patternDelay = 2;
	public Color patternColor = new Color(0.8f, 0.1f, 0.1f, 1f);

	/// <summary>
	/// Tiles are kept per platform scene name. A list can still hold tiles whose objects were
	/// destroyed, so Register and GetTiles drop those first (a destroyed Unity object compares
	/// equal to null).
	/// </summary>
	private Dictionary<string, List<PERandomKillTile>> randomKills = new Dictionary<string, List<PERandomKillTile>>();
	private Dictionary<string, List<PERandomKillTile>> patternKills = new Dictionary<string, List<PERandomKillTile>>();
	private Dictionary<string, List<PERandomKillTile>> pattern2Kills = new Dictionary<string, List<PERandomKillTile>>();
	/// <summary>
	/// One position table serves all three kinds of tile. A random kill tile is stored at position
	/// 0.
	/// </summary>
	private Dictionary<PERandomKillTile, int> patternPositions = new Dictionary<PERandomKillTile, int>();
	private List<PERandomKillTile> grownMushrooms = new List<PERandomKillTile>();
	/// <summary>
	/// -1 means no platform is known yet. GetPlatformScene then takes the level controller's
	/// current platform number.
	/// </summary>
	private int platformIndex = -1;
	private int patternTurn;
	private int pattern2Turn;

	void Awake()
	{
		PEGameController.GetInstance().SetBossFightModeOn();
		PEGameController.GetInstance().SetCurrentChapterName(PEValuesMapping.SCENENAME_BOSS);
	}

	public void RegisterAsRandomKill(GameObject tile)
	{
		Register(randomKills, tile, 0);
	}

	public void RegisterAsPatternKill(GameObject tile, int patternPosition)
	{
		Register(patternKills, tile, patternPosition);
	}

	public void RegisterAsPatternKill2(GameObject tile, int patternPosition)
	{
		Register(pattern2Kills, tile, patternPosition);
	}

	/// <summary>
	/// Called on each player move, before the moves are calculated : the tiles whose telegraph ends are deadly this turn.
	/// </summary>
	public void CalculateNotification(int resolveCount)
	{
		string scene = GetPlatformScene();
		List<PERandomKillTile> randoms = GetTiles(randomKills, scene);
		List<PERandomKillTile> patterns = GetTiles(patternKills, scene);
		List<PERandomKillTile> patterns2 = GetTiles(pattern2Kills, scene);

		foreach (PERandomKillTile t in randoms)
		{
			t.NotifyCalculate();
		}
		foreach (PERandomKillTile t in patterns)
		{
			t.NotifyCalculate();
		}
		foreach (PERandomKillTile t in patterns2)
		{
			t.NotifyCalculate();
			if (t.IsDeadlyThisTurn() && !grownMushrooms.Contains(t))
			{
				grownMushrooms.Add(t);
			}
		}

		//random kill : a new one when none is waiting
		if (randoms.Find(t => t.IsWaiting()) == null)
		{
			// Only a tile that is not deadly this turn can be picked. When every tile is deadly,
			// no new telegraph starts until a later move.
			List<PERandomKillTile> free = randoms.FindAll(t => !t.IsDeadlyThisTurn());
			if (free.Count > 0)
			{
				free[Random.Range(0, free.Count)].TelegraphAndWait(randomKillDelay);
			}
		}

		//pattern : the wave goes one position further each move
		if (patterns.Count > 0)
		{
			// The step cycles over positions 0 to max. With positions 0 to 3 the cycle is 4 moves
			// long, so patternTurn 5 gives step 1.
			int step = patternTurn % (GetMaxPosition(patterns) + 1);
			foreach (PERandomKillTile t in patterns)
			{
				// A tile still waiting or deadly is skipped, so its running telegraph is never
				// restarted.
				if (patternPositions[t] == step && !t.IsWaiting() && !t.IsDeadlyThisTurn())
				{
					t.TelegraphAndWait(patternDelay, patternColor);
				}
			}
		}
		// The turn advances even on a platform without pattern tiles.
		patternTurn++;

		//pattern 2 : mushrooms grow one position further each move, then are all removed
		if (patterns2.Count > 0)
		{
			int last = GetMaxPosition(patterns2);
			// A wave has three phases: grow one position a move up to the last one, wait
			// patternDelay moves, then remove everything. With last 3 and patternDelay 2, turns 0
			// to 3 grow, 4 and 5 wait, and turn 6 removes and resets, so one wave takes 7 moves.
			if (pattern2Turn <= last)
			{
				foreach (PERandomKillTile t in patterns2)
				{
					if (patternPositions[t] == pattern2Turn && !t.IsWaiting() && !grownMushrooms.Contains(t))
					{
						t.TelegraphAndWait(patternDelay);
					}
				}
				pattern2Turn++;
			}
			else if (pattern2Turn > last + patternDelay)
			{
				// The removing move grows nothing. Position 0 grows on the next move.
				RemoveMushrooms();
				pattern2Turn = 0;
			}
			else
			{
				pattern2Turn++;
			}
		}
	}

	/// <summary>
	/// The character died : the patterns start again.
	/// </summary>
	public void ResetPatterns()
	{
		patternTurn = 0;
		pattern2Turn = 0;
		RemoveMushrooms();
	}

	public void ChangePlatformNotification(int newPlatformIndex)
	{
		// The grown list is cleared here without calling Pattern2RemoveMush on its tiles.
		platformIndex = newPlatformIndex;
		patternTurn = 0;
		pattern2Turn = 0;
		grownMushrooms.Clear();
	}

	/// <summary>
	/// The current platform is reloaded : its tiles register again.
	/// </summary>
	public void ResetPlatformNotification()
	{
		string scene = GetPlatformScene();
		// Dropping the lists lets the reloaded tiles register into fresh ones. Their positions are
		// overwritten when they register.
		randomKills.Remove(scene);
		patternKills.Remove(scene);
		pattern2Kills.Remove(scene);
		patternTurn = 0;
		pattern2Turn = 0;
		grownMushrooms.Clear();
	}

	private void Register(Dictionary<string, List<PERandomKillTile>> tiles, GameObject tile, int patternPosition)
	{
		PERandomKillTile killTile = tile.GetComponent<PERandomKillTile>();
		string scene = tile.scene.name;
		if (!tiles.ContainsKey(scene))
		{
			tiles.Add(scene, new List<PERandomKillTile>());
		}
		// Destroyed tiles are pruned before the duplicate check, so a tile registering twice is
		// kept only once.
		tiles[scene].RemoveAll(t => t == null);
		if (!tiles[scene].Contains(killTile))
		{
			tiles[scene].Add(killTile);
		}
		patternPositions[killTile] = patternPosition;
	}

	private List<PERandomKillTile> GetTiles(Dictionary<string, List<PERandomKillTile>> tiles, string scene)
	{
		if (!tiles.ContainsKey(scene))
		{
			// The new list is not stored, so an unknown scene stays unknown.
			return new List<PERandomKillTile>();
		}
		tiles[scene].RemoveAll(t => t == null);
		return tiles[scene];
	}

	private int GetMaxPosition(List<PERandomKillTile> tiles)
	{
		// Max starts at 0, so an empty list or only negative positions give 0. A negative position
		// never equals a step.
		int max = 0;
		foreach (PERandomKillTile t in tiles)
		{
			if (patternPositions[t] > max)
			{
				max = patternPositions[t];
			}
		}
		return max;
	}

	private void RemoveMushrooms()
	{
		foreach (PERandomKillTile t in grownMushrooms)
		{
			if (t != null)
			{
				t.Pattern2RemoveMush();
			}
		}
		grownMushrooms.Clear();
	}

	private string GetPlatformScene()
	{
		PELevelController levelController = PEGameController.GetInstance().GetCurrentLevelController();
		if (platformIndex < 0)
		{
			platformIndex = levelController.GetCurrentPlatformNumber();
		}
		// platformIndex must be a valid index into the platform list.
		return levelController.GetPlatformList()[platformIndex];
	}
}
