// The Unity player's part: layout kinds of the switch and terrain tiles (bridges, river, double spike hole, ground that breaks into something).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Layouts
	{
		// F bridge (set F1 open=false underVoid=false underWater=true ...), P plant bridge, J double spike hole,
		// O / U / V ground that breaks into still water / lava / spikes, < > ^ v river flowing that way,
		// K Hades respawn point, N level number (on ground).
		static partial void KindsTerrain()
		{
			// Bridge tile. The smoke-and-fire prefab is loaded by the Prefabs.LavaSmoke key, so
			// that key must stay the one Prefabs.Register uses.
			Kinds['F'] = (p, x, z, n) =>
			{
				PEBridgeTile b = p.Tile<PEBridgeTile>(n, x, 0, z, PEValuesMapping.TAG_BRIDGE_TILE, false, true, true, false);
				b.bridgeElement = Menus.AnimatedChild(b.gameObject, "bridge");
				b.smokeAndFirePrefab = (GameObject)Resources.Load(Prefabs.LavaSmoke);
				// BridgeStart's Awake calls GetComponent for PEElementInfo and PEBridgeTile on
				// this object. If either is missing, that Awake throws NullReferenceException.
				Add<BridgeStart>(b.gameObject);
			};
			Kinds['P'] = (p, x, z, n) =>
			{
				PEPlantBridge b = p.Tile<PEPlantBridge>(n, x, 0, z, PEValuesMapping.TAG_PLANT_BRIDGE_TILE, false, true, true, false);
				Add<SpriteRenderer>(b.gameObject);
				b.plantOn = Go("plantOn", b.gameObject);
				// The plant bridge's end starts hidden.
				b.bridgeEnd = Inactive(Go("bridgeEnd", b.gameObject));
			};
			Kinds['J'] = (p, x, z, n) =>
			{
				PESpikeHoleDoubleBTile t = p.Tile<PESpikeHoleDoubleBTile>(n, x, 0, z, PEValuesMapping.TAG_SPIKE_HOLE_TILE, false, true, true, true);
				t.trapAnimator = Menus.AnimatedChild(t.gameObject, "trap");
			};
			// The three breaking kinds O, U and V share DoubleBreak. Each kind sets exactly one of
			// water, lava or spike, plus its matching second element.
			Kinds['O'] = (p, x, z, n) => { PEDoubleGroundBreakTile g = DoubleBreak(p, x, z, n); g.water = true; g.secondActionElement = Second(Add<PEStillWaterTile>(g.gameObject)); };
			Kinds['U'] = (p, x, z, n) =>
			{
				PEDoubleGroundBreakTile g = DoubleBreak(p, x, z, n);
				g.lava = true;
				PELavaTile l = Add<PELavaTile>(g.gameObject);
				l.smokeAndFirePrefab = (GameObject)Resources.Load(Prefabs.LavaSmoke);
				g.secondActionElement = Second(l);
			};
			Kinds['V'] = (p, x, z, n) => { PEDoubleGroundBreakTile g = DoubleBreak(p, x, z, n); g.spike = true; g.secondActionElement = Second(Add<PESpikeHoleTile>(g.gameObject)); };
			// Each river kind builds a fresh tile and sets one direction flag. The flags are
			// independent, so one tile never gets two directions from these kinds.
			Kinds['<'] = (p, x, z, n) => River(p, x, z, n).goWest = true;
			Kinds['>'] = (p, x, z, n) => River(p, x, z, n).goEst = true;
			Kinds['^'] = (p, x, z, n) => River(p, x, z, n).goNord = true;
			Kinds['v'] = (p, x, z, n) => River(p, x, z, n).goSud = true;
			Kinds['K'] = (p, x, z, n) =>
			{
				PEHadesRespawnPointTile t = p.Tile<PEHadesRespawnPointTile>(n, x, 0, z, PEValuesMapping.TAG_START_TILE, false, true, true, false);
				t.upperElement = Menus.AnimatedChild(t.gameObject, "Upper");
			};
			Kinds['N'] = (p, x, z, n) =>
			{
				// The number stands on ground at height 0, and its own object sits one step up at
				// height 1.
				p.Ground(x, z);
				GameObject go = Go(n);
				Iso(go, p.Position(x, 1, z));
				PELevelNumberTile t = go.AddComponent<PELevelNumberTile>();
				// All twelve digit children start inactive.
				t.lvl_1 = Inactive(Go("lvl_1", go)); t.lvl_2 = Inactive(Go("lvl_2", go)); t.lvl_3 = Inactive(Go("lvl_3", go));
				t.lvl_4 = Inactive(Go("lvl_4", go)); t.lvl_5 = Inactive(Go("lvl_5", go)); t.lvl_6 = Inactive(Go("lvl_6", go));
				t.lvl_7 = Inactive(Go("lvl_7", go)); t.lvl_8 = Inactive(Go("lvl_8", go)); t.lvl_9 = Inactive(Go("lvl_9", go));
				t.lvl_10 = Inactive(Go("lvl_10", go)); t.lvl_11 = Inactive(Go("lvl_11", go)); t.lvl_12 = Inactive(Go("lvl_12", go));
				// Registering under the tile's name means a repeated name overwrites the earlier
				// entry.
				p.named[n] = go;
			};
		}

		// What the scene gives a bridge closed at start (set F1 open=false): deadly to walk on.
		class BridgeStart : MonoBehaviour
		{
			void Awake()
			{
				// A bridge is deadly exactly when it is not open, so a closed bridge kills whoever
				// walks onto it.
				GetComponent<PEElementInfo>().isDeadlyToWalkOn = !GetComponent<PEBridgeTile>().open;
			}
		}

		/// <summary>
		/// Breaking ground shared by O, U and V, with its smoke animator.
		/// </summary>
		static PEDoubleGroundBreakTile DoubleBreak(Platform p, int x, int z, string n)
		{
			PEDoubleGroundBreakTile g = p.Tile<PEDoubleGroundBreakTile>(n, x, 0, z, PEValuesMapping.TAG_GROUND_BREAKING, false, true, true, false);
			g.smoke = Menus.AnimatedChild(g.gameObject, "smoke");
			return g;
		}

		// The element the broken ground becomes: off until the break switches to it.
		static PEGameElement Second(PEGameElement e)
		{
			// The element is disabled, so only the break's switch to it brings it into play.
			e.enabled = false;
			return e;
		}

		static PERiverTile River(Platform p, int x, int z, string n)
		{
			return p.Tile<PERiverTile>(n, x, 0, z, PEValuesMapping.TAG_RIVER_TILE, false, true, true, true);
		}
	}
}
