// The Unity player's part: layout kinds of the hazards (poison, artefacts, arrows, boulders, barrels, fire, roots, plants).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Layouts
	{
		// a arrow trap firing Sud (firing Est: set a1launcher flipX=true), b arrow path (FX_ARROW over ground), c 360 arrow trap (set c1 pattern=NES0),
		// d delayed poison (instant poison: set ground_X_Z tag=Poison isDeadlyToWalkOn=true), f artefact (stone; set f1 tag=ArtefactFire / ArtefactPuppet),
		// g boulder launcher firing Sud (set g1 frequency=2; firing Est: set g1 hole=g1flip), h box generator, i oil barrel, j fire circuit ground
		// (set j1 connectNord=true ...), k wood wall, l bad root, m deadly plant, e a door over an arrow path (set e1 open=false),
		// t a bad root over an arrow path.
		static partial void KindsHazards()
		{
			Kinds['a'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEArrowTrapTile t = p.Tile<PEArrowTrapTile>(n, x, 1, z, PEValuesMapping.TAG_LAUNCH_ARROW, true, true, false, false);
				Add<SpriteRenderer>(t.gameObject);
				// Named n + "launcher" so "set a1launcher flipX=true" finds it. With no info or
				// script, set falls to its SpriteRenderer.
				p.named[n + "launcher"] = Child<SpriteRenderer>(t.gameObject, "launcher").gameObject;
			};
			Kinds['b'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEArrowTrace t = p.Tile<PEArrowTrace>(n, x, 1, z, PEValuesMapping.TAG_FX_ARROW, false, true, false, false);
				Menus.AnimatedChild(t.gameObject, "arrowLinesNS");
				Menus.AnimatedChild(t.gameObject, "arrowLinesEW");
			};
			Kinds['c'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEArrow360TrapTile t = p.Tile<PEArrow360TrapTile>(n, x, 1, z, PEValuesMapping.TAG_DEMETER_ARROW_360, true, true, false, false);
				// Fires Sud until a set line gives a pattern.
				t.pattern = "S";
				t.central = Menus.AnimatedChild(t.gameObject, "central");
				// All four direction elements start inactive.
				t.nordElement = Anim.Add(Inactive(Go("nord", t.gameObject)));
				t.estElement = Anim.Add(Inactive(Go("est", t.gameObject)));
				t.sudElement = Anim.Add(Inactive(Go("sud", t.gameObject)));
				t.westElement = Anim.Add(Inactive(Go("west", t.gameObject)));
			};
			Kinds['d'] = (p, x, z, n) => p.Tile<PEDelayedPoisonTile>(n, x, 0, z, PEValuesMapping.TAG_POISON_DELAYED, false, true, true, true);
			Kinds['e'] = (p, x, z, n) =>
			{
				// The path is named n + "path" and brings its own ground, so the door alone is
				// named n.
				Kinds['b'](p, x, z, n + "path");
				p.Tile<PEDoorTile>(n, x, 1, z, PEValuesMapping.TAG_DOOR_TILE, false, true, false, false);
			};
			Kinds['f'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				// The artefact activates by proximity.
				p.Tile<PEArtefactTile>(n, x, 1, z, PEValuesMapping.TAG_ARTEFACT_STONE, true, true, false, false).GetComponent<PEElementInfo>().proximityActivation = true;
			};
			Kinds['g'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PELaunchBolderTile t = p.Tile<PELaunchBolderTile>(n, x, 1, z, PEValuesMapping.TAG_LAUNCH_BOLDER, true, true, false, false);
				t.hole = Child<SpriteRenderer>(t.gameObject, "hole");
				SpriteRenderer flip = Child<SpriteRenderer>(t.gameObject, "holeFlipX");
				flip.flipX = true;
				// Named n + "flip" so "set g1 hole=g1flip" resolves to this SpriteRenderer.
				p.named[n + "flip"] = flip.gameObject;
				t.attachedSmoke = Go("smoke", t.gameObject);
				Add<SpriteRenderer>(t.attachedSmoke);
				Add<PESmokeBolderTile>(t.attachedSmoke);
				Menus.AnimatedChild(t.attachedSmoke, "smokeAnimator");
			};
			Kinds['h'] = (p, x, z, n) => p.Tile<PEBoxGenerator>(n, x, 0, z, PEValuesMapping.TAG_BOX_GENERATOR, false, true, true, false);
			Kinds['i'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				GameObject go = Go(n, null, PEValuesMapping.TAG_POWDER_BOX);
				Iso(go, p.Position(x, 1, z));
				PEOilBarrelElement b = Add<PEOilBarrelElement>(go);
				b.barrelAnimator = Anim.Add(go, "box");
				b.powderStack = Go("powderStack", go);
				Damage(go);
				Info(go, b, 1, true, false, true, false);
				p.named[n] = go;
			};
			Kinds['j'] = (p, x, z, n) =>
			{
				PEFireCircuitGroundTile t = p.Tile<PEFireCircuitGroundTile>(n, x, 0, z, PEValuesMapping.TAG_CIRCUIT_GROUND, false, true, true, false);
				t.circuit = Go("circuit", t.gameObject);
				t.blockAnimator = t.GetComponent<Animator>();
				Flames(t.gameObject);
			};
			Kinds['M'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				// The movable block sits on floor 1 as an obstacle and is not static.
				PEFireCircuitGroundTile t = p.Tile<PEFireCircuitGroundTile>(n, x, 1, z, PEValuesMapping.TAG_POWDER_CIRC_MOVABLE, true, false, false, false);
				t.circuit = Go("circuit", t.gameObject);
				t.blockAnimator = t.GetComponent<Animator>();
				Flames(t.gameObject);
				Add<PEElementAudio>(t.gameObject).clip = Clip("pushPowder");
			};
			Kinds['k'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEWoodGroundWallTile t = p.Tile<PEWoodGroundWallTile>(n, x, 1, z, PEValuesMapping.TAG_WOOD_GROUND_WALL, true, true, false, false);
				t.mainAnimator = t.GetComponent<Animator>();
				Flames(t.gameObject);
			};
			Kinds['l'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				BadRoot(p, x, z, n);
			};
			Kinds['t'] = (p, x, z, n) =>
			{
				// Same pattern as 'e': the path is n + "path" and the bad root is n.
				Kinds['b'](p, x, z, n + "path");
				BadRoot(p, x, z, n);
			};
			Kinds['m'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEEnnemyDeadlyPlantTile t = p.Tile<PEEnnemyDeadlyPlantTile>(n, x, 1, z, "Untagged", true, true, false, false);
				t.attachedKickNord = Kick(t.gameObject, "kickNord");
				t.attachedKickEst = Kick(t.gameObject, "kickEst");
				t.attachedKickSud = Kick(t.gameObject, "kickSud");
				t.attachedKickWest = Kick(t.gameObject, "kickWest");
			};
		}

		static void BadRoot(Platform p, int x, int z, string n)
		{
			PEBadRoot t = p.Tile<PEBadRoot>(n, x, 1, z, PEValuesMapping.TAG_BAD_ROOT, true, true, false, false);
			t.rootAnimator = Anim.Add(t.gameObject, "badRoot");
			Menus.AnimatedChild(t.gameObject, "impact");
			Menus.AnimatedChild(t.gameObject, "BadRoot_FX_4");
			Flames(t.gameObject);
			GameObject m;
			// One rootsManager per platform, shared by every bad root.
			if (!p.named.TryGetValue("rootsManager", out m)) p.named["rootsManager"] = m = Go("rootsManager");
			t.rootsManager = m.GetComponent<PEBadRootManager>() ?? Add<PEBadRootManager>(m);
		}

		static GameObject Kick(GameObject parent, string name)
		{
			GameObject go = Go(name, parent);
			Anim.Add(go);
			Add<PEDeadlyPlantOutsideKick>(go);
			return go;
		}

		// Damage stages and the impact of a box or barrel.
		public static void Damage(GameObject go)
		{
			// Three empty damage stages, BoxBreak_1 to BoxBreak_3.
			for (int i = 1; i <= 3; i++) Go("BoxBreak_" + i, go);
			Add<PEElementAudioProxy>(Anim.Add(Go("impact", go)).gameObject).clips = new[] { Clip("BoxImpact") };
			Flames(go);
			Add<PESupervisorAudio>(Go("Audio", go)).clips = new[] { Clip(PEValuesMapping.PUSHWOOD_AUDIO) };
		}

		static void Flames(GameObject go)
		{
			Add<PEElementAudio>(Anim.Add(Go("Element_Flams", go)).gameObject).clip = Clip("flames");
		}
	}
}
