// The Unity player's part: the prefabs that the scripts load through Resources, built in code.
using UnityEngine;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Holds the prefab builders that Register hands to the engine. Each builder puts together a
	/// fresh object tree on every call, and wires the components on it to one another.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// Kept public so other code can ask for the smoke-and-fire prefab under the same key that
		/// Register binds LavaSmokeAndFire to.
		/// </summary>
		public const string LavaSmoke = "example/lavaSmokeAndFire";

		/// <summary>
		/// Binds each key to a builder delegate. The three playable characters share Character and
		/// differ only in the name passed. The two particle keys reuse their key as the object's
		/// name. Boulder and LavaSmokeAndFire take no argument, so they are passed as method
		/// groups.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterPrefab(PEValuesMapping.RES_PLAYABLE_CHARACTER, () => Character("Persephone"));
			Engine.RegisterPrefab(PEValuesMapping.RES_PLAYABLE_CHARACTER_DEMETER, () => Character("Demeter"));
			Engine.RegisterPrefab(PEValuesMapping.RES_PLAYABLE_CHARACTER_HADES, () => Character("Hades"));
			Engine.RegisterPrefab(PEValuesMapping.RES_WOOD_BOX, () => Box("WoodBox"));
			Engine.RegisterPrefab(PEValuesMapping.RES_BOULDER, Boulder);
			Engine.RegisterPrefab("levelButtonParticles", () => Particles("levelButtonParticles"));
			Engine.RegisterPrefab("levelSecretButtonParticles", () => Particles("levelSecretButtonParticles"));
			Engine.RegisterPrefab(LavaSmoke, LavaSmokeAndFire);
		}

		/// <summary>
		/// The PEMainCharacter component is added before the animator and layout info, because
		/// Layouts.Info receives it. The audio proxy's clips are ordered flesh impact first, then
		/// stone.
		/// </summary>
		static GameObject Character(string name)
		{
			GameObject go = Go(name, null, PEValuesMapping.TAG_CHARACTER);
			Iso(go, Vector3.zero);
			PEMainCharacter mc = Add<PEMainCharacter>(go);
			mc.characterAnimator = Anim.Add(go, "character");
			Add<SpriteRenderer>(go);
			Add<PEElementAudioProxy>(Go("AudioProxy", go)).clips = new[] { Clip(PEValuesMapping.PC_AUDIO_IMPACT_FLESH), Clip(PEValuesMapping.PC_AUDIO_IMPACT_STONE) };
			Layouts.Info(go, mc, 1, true, false, false, false);
			// The four direction sprites and the "center" object hang under the indicator object,
			// not the character root. The indicator is then linked back through the character's
			// mouseIndicator field.
			GameObject mi = Go("MouseIndicator", go);
			PEMouseIndicatorManager m = Add<PEMouseIndicatorManager>(mi);
			m.north = Child<SpriteRenderer>(mi, "north");
			m.est = Child<SpriteRenderer>(mi, "est");
			m.sud = Child<SpriteRenderer>(mi, "sud");
			m.west = Child<SpriteRenderer>(mi, "west");
			m.centerReference = Go("center", mi);
			mc.mouseIndicator = m;
			return go;
		}

		// A wooden box (prefab, and the layouts' 'B'): box animator with its clips, damage stages, impact, flames, audio.
		public static GameObject Box(string name)
		{
			GameObject go = Go(name, null, PEValuesMapping.TAG_BOX_TILE);
			Iso(go, Vector3.zero);
			PEBoxElement box = Add<PEBoxElement>(go);
			box.boxAnimator = Anim.Add(go, "box");
			box.boxSprite = Add<SpriteRenderer>(go);
			// Damage is set up on the box before Layouts.Info receives the box component.
			Layouts.Damage(go);
			Layouts.Info(go, box, 1, true, false, true, false);
			return go;
		}

		static GameObject Boulder()
		{
			GameObject go = Go("Boulder", null, PEValuesMapping.TAG_BOLDER_ENEMIES);
			Iso(go, Vector3.zero);
			// The boulder's animator result is not stored, unlike the character's and the box's,
			// which keep it in a field.
			Anim.Add(go);
			PEBoulderElement b = Add<PEBoulderElement>(go);
			Add<PEElementAudio>(go).clip = Clip("boulder");
			Layouts.Info(go, b, 1, false, false, false, false);
			return go;
		}

		static GameObject Particles(string name)
		{
			GameObject go = Go(name);
			// The ParticleSystem sits on a child named "particles", so the returned root has no
			// particle component of its own.
			Add<ParticleSystem>(Go("particles", go));
			return go;
		}

		static GameObject LavaSmokeAndFire()
		{
			GameObject go = Go("SmokeAndFire");
			Iso(go, Vector3.zero);
			PEFireSmokeLavaTile t = Add<PEFireSmokeLavaTile>(go);
			// Both animators come from named children of the tile object and are assigned to the
			// tile's smokeAnimator and fireAnimator fields.
			t.smokeAnimator = Menus.AnimatedChild(go, "smoke");
			t.fireAnimator = Menus.AnimatedChild(go, "fire");
			Layouts.Info(go, t, 1, false, true, false, false);
			return go;
		}
	}
}
