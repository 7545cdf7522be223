// The Unity player's part: a platform scene built from a plain text layout (one character a tile, then link/set lines).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using static Example.Build;

namespace Example
{
	public static partial class Layouts
	{
		// More tile kinds, each group in its own file.
		static Layouts()
		{
			// Kinds' field initializer runs before this body, so the base entries exist when these
			// groups add theirs. All of it runs before any member of Layouts is first used.
			KindsTerrain();
			KindsHazards();
			KindsChapters();
			KindsHades();
		}

		static partial void KindsTerrain();
		static partial void KindsHazards();
		static partial void KindsChapters();
		static partial void KindsHades();

		// Folder of the user's layouts (--layouts), searched before the example's own.
		public static string Dir;
		/// <summary>
		/// Floor f of a platform lies at baseY + f * 0.81, and BaseY also scales floor counts by
		/// this height.
		/// </summary>
		public const float FloorHeight = 0.81f;
		/// <summary>
		/// This layout is used when no file is found. It has four rows, with E on the top line and
		/// S on the bottom. By Parse's mapping that puts the end at x=3 and the start at x=0, with
		/// ground between.
		/// </summary>
		public const string DefaultLayout = "E\n.\n.\nS\n";

		// A tile kind: builds the objects of one cell at (x, z) on floor 0 (and what stands on it at floor 1).
		public delegate void TileBuilder(Platform p, int x, int z, string name);

		/// <summary>
		/// Each entry is keyed by a layout character. Its builder gets the cell's x and z and a
		/// name made of the character plus its running count, such as B1 or B2. '#' and 'D' put
		/// ground on floor 0 and the wall or door on floor 1, and 'B' sets the box on floor 1 over
		/// ground.
		/// </summary>
		public static readonly Dictionary<char, TileBuilder> Kinds = new Dictionary<char, TileBuilder>
		{
			{ '.', (p, x, z, n) => p.Ground(x, z) },
			{ 'S', (p, x, z, n) => p.Respawn(x, z, n, PEValuesMapping.TAG_START_TILE) },
			{ 'C', (p, x, z, n) => p.Respawn(x, z, n, PEValuesMapping.TAG_CHECKPOINT_TILE) },
			{ 'E', (p, x, z, n) => p.End(x, z, n) },
			{ '#', (p, x, z, n) => { p.Ground(x, z); p.Tile<PEWallTile>(n, x, 1, z, "Untagged", true, true, false, false); } },
			{ 'B', (p, x, z, n) => { p.Ground(x, z); p.Box(n, x, z); } },
			{ 'H', (p, x, z, n) => p.Tile<PESpikeHoleTile>(n, x, 0, z, PEValuesMapping.TAG_SPIKE_HOLE_TILE, false, true, true, true) },
			{ 'W', (p, x, z, n) => p.Tile<PEStillWaterTile>(n, x, 0, z, PEValuesMapping.TAG_STILL_WATER_TILE, false, true, true, true) },
			{ 'L', (p, x, z, n) => p.Lava(n, x, z) },
			{ 'I', (p, x, z, n) => p.Tile<PEIceTile>(n, x, 0, z, PEValuesMapping.TAG_ICE_GROUND, false, true, true, false) },
			{ 'G', (p, x, z, n) => { PEGroundBreakTile g = p.Tile<PEGroundBreakTile>(n, x, 0, z, PEValuesMapping.TAG_GROUND_BREAKING, false, true, true, false); g.smoke = Menus.AnimatedChild(g.gameObject, "smoke"); } },
			{ 'A', (p, x, z, n) => { PEActivatorTile a = p.Tile<PEActivatorTile>(n, x, 0, z, PEValuesMapping.TAG_ACTIVATOR_TILE, false, true, true, false); a.activator = a.GetComponent<Animator>(); a.linked = new GameObject[0]; } },
			{ 'D', (p, x, z, n) => { p.Ground(x, z); p.Tile<PEDoorTile>(n, x, 1, z, PEValuesMapping.TAG_DOOR_TILE, false, true, false, false); } },
			{ 'T', (p, x, z, n) => p.Tile<PETeleporterTile>(n, x, 0, z, PEValuesMapping.TAG_TELEPORTER, false, true, true, false) },
		};

		public static string Find(string scene)
		{
			// The user folder is searched first, so its file overrides one with the same name in
			// the layouts folder beside the program. A null or empty Dir is skipped.
			foreach (string dir in new[] { Dir, Path.Combine(AppContext.BaseDirectory, "layouts") })
			{
				if (string.IsNullOrEmpty(dir)) continue;
				string f = Path.Combine(dir, scene + ".txt");
				if (File.Exists(f)) return File.ReadAllText(f);
			}
			// A null result makes BuildPlatform fall back to DefaultLayout.
			return null;
		}

		/// <summary>
		/// The Platform object is not kept, so tile names can only be resolved by that layout's own
		/// lines after "---".
		/// </summary>
		public static void BuildPlatform(string scene, IPELevelData data, int index)
		{
			string text = Find(scene) ?? DefaultLayout;
			Platform p = new Platform(scene, BaseY(data, index));
			p.Parse(text);
		}

		// The height of a platform's floor 0 (the level controller places the platforms of a chapter one above the other).
		public static float BaseY(IPELevelData data, int index)
		{
			List<int> offsets = data.GetOffsets();
			// A null offsets list, or an index past its end, adds nothing. For example, index 2
			// with yOffsetTiles 10 and offset 1 gives (2*10+1)*0.81 = 17.01.
			int off = offsets != null && index < offsets.Count ? offsets[index] : 0;
			return (index * YOffsetTiles() + off) * FloorHeight;
		}

		// The level controller's yOffsetTiles (floors between two platforms of a chapter), read as it is declared.
		static float? yOffset;
		static float YOffsetTiles()
		{
			if (yOffset.HasValue) return yOffset.Value;
			System.Reflection.FieldInfo f = typeof(PELevelController).GetField("yOffsetTiles", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);
			// For an instance field, a PELevelController is created only to read the field's
			// initial value, and a missing field gives 0. The result is cached, so this runs once.
			object v = f == null ? 0 : f.GetValue(f.IsStatic ? null : Activator.CreateInstance(typeof(PELevelController)));
			// Convert.ToSingle accepts the field whether it is an int or a float.
			yOffset = System.Convert.ToSingle(v);
			return yOffset.Value;
		}

		/// <summary>
		/// The named dictionary maps each element's name to its GameObject, so the lines after
		/// "---" can refer to tiles.
		/// </summary>
		public class Platform
		{
			public readonly string scene;
			readonly float baseY;
			public readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
			/// <summary>
			/// cols is the length of the longest grid line. Shorter lines keep their characters
			/// aligned to the left and are treated as padded on the right.
			/// </summary>
			public int rows, cols;

			public Platform(string scene, float baseY) { this.scene = scene; this.baseY = baseY; }

			public void Parse(string text)
			{
				// Carriage returns are stripped, so Windows line endings parse the same way.
				string[] lines = text.Replace("\r", "").Split('\n');
				List<string> grid = new List<string>();
				int i = 0;
				for (; i < lines.Length; i++)
				{
					// This check is not trimmed, so only lines starting exactly with "//" are
					// skipped in the grid part.
					if (lines[i].StartsWith("//")) continue;
					// i is advanced past "---" before the break, so the settings loop starts on
					// the next line. Without "---", i ends at lines.Length and no settings run.
					if (lines[i].Trim() == "---") { i++; break; }
					grid.Add(lines[i]);
				}
				while (grid.Count > 0 && grid[grid.Count - 1].Trim() == "") grid.RemoveAt(grid.Count - 1);
				// Trailing blank lines were dropped first, so they don't shift x. Blank lines in
				// the middle still count as rows.
				rows = grid.Count;
				foreach (string g in grid) cols = Math.Max(cols, g.Length);
				Dictionary<char, int> counts = new Dictionary<char, int>();
				for (int r = 0; r < rows; r++)
					for (int c = 0; c < grid[r].Length; c++)
					{
						char k = grid[r][c];
						TileBuilder b;
						// Spaces and characters without a builder leave the cell empty, but they
						// still take up their column.
						if (k == ' ' || !Kinds.TryGetValue(k, out b)) continue;
						int n;
						counts.TryGetValue(k, out n);
						// Counts are kept per character in reading order, top row first and left
						// to right, so the first A read is A1. For example, in a 3-row, 4-column
						// grid, row 0 column 1 goes to x=2, z=2.
						counts[k] = ++n;
						// text up = Nord (+x), text right = Est (-z)
						b(this, rows - 1 - r, cols - 1 - c, k.ToString() + n);
					}
				// Settings run only after every tile exists, so they can name tiles anywhere in
				// the grid.
				for (; i < lines.Length; i++) Setting(lines[i].Trim());
			}

			void Setting(string line)
			{
				if (line == "" || line.StartsWith("//")) return;
				string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				switch (w[0])
				{
					case "link": // link A1 D1 D2: the activator toggles the doors/bridges
						List<GameObject> targets = new List<GameObject>();
						for (int k = 2; k < w.Length; k++) targets.Add(Get(w[k]));
						// This replaces the activator's linked array, which 'A' builds empty, so a
						// later link line for the same activator overwrites an earlier one. Any
						// unknown name throws.
						Get(w[1]).GetComponent<PEActivatorTile>().linked = targets.ToArray();
						break;
					case "tp": // tp T1 T2: a teleporter pair
						// Both directions are set, so one tp line pairs the two teleporters.
						Get(w[1]).GetComponent<PETeleporterTile>().linkedTeleporter = Get(w[2]).GetComponent<PEElementInfo>();
						Get(w[2]).GetComponent<PETeleporterTile>().linkedTeleporter = Get(w[1]).GetComponent<PEElementInfo>();
						break;
					case "set": // set D1 open=false [field=value ...] on the tile's script, else on its PEElementInfo (a part without either: its SpriteRenderer)
						GameObject go = Get(w[1]);
						for (int k = 2; k < w.Length; k++)
						{
							string[] kv = w[k].Split('=');
							PEElementInfo info = go.GetComponent<PEElementInfo>();
							// The conditional binds looser than ??. With a PEElementInfo the
							// target is its GetElementActions result; otherwise it is the first
							// MonoBehaviour, or the SpriteRenderer if there is none.
							object script = info != null ? (object)info.GetElementActions() : (object)go.GetComponent<MonoBehaviour>() ?? go.GetComponent<SpriteRenderer>();
							// Each pair is tried on the script first, then on PEElementInfo. A
							// warning is logged only when both fail or the pair has no '='. A
							// value containing another '=' keeps only the text before it.
							if (kv.Length < 2 || (script == null || !SetMember(script, kv[0], kv[1], s => Get(s))) && (info == null || !SetMember(info, kv[0], kv[1], s => Get(s))))
								Debug.LogWarning("layout " + scene + ": no member " + kv[0] + " on " + w[1]);
						}
						break;
					case "on": // on B1 A1: B1 stands on A1's cell (a box on an activator or breaking ground when the platform loads)
						IsoTransform on = Get(w[1]).GetComponent<IsoTransform>();
						Vector3 cell = Get(w[2]).GetComponent<IsoTransform>().Position;
						// Only x and z are copied, so the element keeps its own height, and a box
						// stays on floor 1.
						on.Position = new Vector3(cell.x, on.Position.y, cell.z);
						break;
					default:
						Debug.LogWarning("layout " + scene + ": unknown line " + line);
						break;
				}
			}

			public GameObject Get(string name)
			{
				GameObject go;
				// An unknown name throws rather than returning null, which stops the rest of that
				// layout's settings.
				if (!named.TryGetValue(name, out go)) throw new Exception("layout " + scene + ": no tile " + name);
				return go;
			}

			/// <summary>
			/// For example, baseY 17.01 with floor 1 gives y = 17.82.
			/// </summary>
			public Vector3 Position(int x, int floor, int z) { return new Vector3(x, baseY + floor * FloorHeight, z); }

			// One element: IsoTransform, PEElementInfo with its flags, the tile's script, tag, Animator.
			public T Tile<T>(string name, int x, int floor, int z, string tag, bool obstacle, bool isStatic, bool walkOn, bool deadly) where T : PEGameElement
			{
				GameObject go = Go(name, null, tag);
				Iso(go, Position(x, floor, z));
				// Anim.Add's default "tile" kind gives each element an Animator whose controller
				// has no clips.
				Anim.Add(go);
				T script = Add<T>(go);
				Info(go, script, floor, obstacle, isStatic, walkOn, deadly);
				// A later element with the same name replaces the earlier one in named.
				named[name] = go;
				return script;
			}

			public void Ground(int x, int z)
			{
				// Ground tiles are named by their coordinates, such as ground_3_0, so link and set
				// lines can address them too.
				Tile<PEGroundTile>("ground_" + x + "_" + z, x, 0, z, PEValuesMapping.TAG_GROUND_TILE, false, true, true, false);
			}

			public void Respawn(int x, int z, string name, string tag)
			{
				PERespawnPointTile t = Tile<PERespawnPointTile>(name, x, 0, z, tag, false, true, true, false);
				// The StartPoint child is created but not stored.
				Menus.AnimatedChild(t.gameObject, "StartPoint");
				t.upperElement = Menus.AnimatedChild(t.gameObject, "Upper");
			}

			public void End(int x, int z, string name)
			{
				PEEndPointTile t = Tile<PEEndPointTile>(name, x, 0, z, PEValuesMapping.TAG_END_TILE, false, true, true, false);
				t.upperElement = Menus.AnimatedChild(t.gameObject, "Upper");
			}

			public void Box(string name, int x, int z)
			{
				// Tile's setup is not applied here. Only the box's position on floor 1 and its
				// name are set, and its components come from Prefabs.Box.
				GameObject go = Prefabs.Box(name);
				Iso(go, Position(x, 1, z));
				named[name] = go;
			}

			public void Lava(string name, int x, int z)
			{
				PELavaTile t = Tile<PELavaTile>(name, x, 0, z, PEValuesMapping.TAG_LAVA, false, true, true, true);
				// Resources.Load returns null when nothing is found at that path, and the cast
				// then yields null.
				t.smokeAndFirePrefab = (GameObject)Resources.Load(Prefabs.LavaSmoke);
			}
		}

		public static PEElementInfo Info(GameObject go, PEGameElement script, int floor, bool obstacle, bool isStatic, bool walkOn, bool deadly)
		{
			// An existing PEElementInfo is reused, so a second call updates its flags instead of
			// adding another component.
			PEElementInfo info = go.GetComponent<PEElementInfo>() ?? go.AddComponent<PEElementInfo>();
			info.elementScript = script;
			info.floor = floor;
			info.isAnObstacle = obstacle;
			info.isStatic = isStatic;
			info.canWalkOn = walkOn;
			info.isDeadlyToWalkOn = deadly;
			return info;
		}
	}
}
