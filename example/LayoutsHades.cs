// The Unity player's part: layout kinds of Hades' trash puzzle (chapter 10; its start is the terrain's 'K').
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Layouts
	{
		// ~ transparent ground (only the character walks on it), * trash on ground, % trash hole, & pylon on ground.
		static partial void KindsHades()
		{
			Kinds['~'] = (p, x, z, n) =>
			{
				PEHadesTransparentGroundTile t = p.Tile<PEHadesTransparentGroundTile>(n, x, 0, z, PEValuesMapping.TAG_GROUND_HADES, false, true, true, false);
				Add<ParticleSystem>(Go("clouds", t.gameObject));
			};
			Kinds['*'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				// Built without Tile, so the only Animator is the "trash" one.
				GameObject go = Go(n, null, PEValuesMapping.TAG_TRASH);
				Iso(go, p.Position(x, 1, z));
				PETrashElement t = Add<PETrashElement>(go);
				t.boxAnimator = Anim.Add(go, "trash");
				t.boxSprite = Add<SpriteRenderer>(go);
				Add<PEElementAudioProxy>(Go("audio", go)).clips = new[] { Clip("move") };
				// Unlike tiles, trash is not static; it blocks and is walkable on floor 1.
				Info(go, t, 1, true, false, true, false);
				p.named[n] = go;
			};
			Kinds['%'] = (p, x, z, n) =>
			{
				PETrashHoleElement h = p.Tile<PETrashHoleElement>(n, x, 0, z, PEValuesMapping.TAG_TRASH_HOLE, false, true, true, false);
				h.hole = Menus.AnimatedChild(h.gameObject, "hole");
				Add<PEElementAudioProxy>(h.hole.gameObject).clips = new[] { Clip("close") };
			};
			Kinds['&'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				p.Tile<PEHadesPylon>(n, x, 1, z, "Untagged", true, true, false, false);
			};
		}
	}
}
