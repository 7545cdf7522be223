// The Unity player's part: the layouts' tiles of the chapters' special rules (secrets, boss fight, Charon, Cerberus).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Layouts
	{
		// n go to secret, o back from secret, p Demeter's secret root, s secret wall (set s1 secretLevelNumber=.. linkedDoor=..),
		// u end door (set u1 linkedToSecretLevel=..), r plant bridge of the secrets (set SecretBridgeManager secretsLinked=0,1: one a
		// bridge, in layout order), q random kill (boss), x final poison (boss), w Charon (four winds),
		// y Cerberus, z Cerberus' line (set z1 currentType=stone). Bad roots and artefacts: LayoutsHazards' l and f.
		static partial void KindsChapters()
		{
			Kinds['n'] = (p, x, z, n) => p.Tile<PEGoToSecretPointTile>(n, x, 0, z, PEValuesMapping.TAG_GO_SECRET, false, true, true, false);
			Kinds['o'] = (p, x, z, n) =>
			{
				PEComeBackFromSecretPointTile t = p.Tile<PEComeBackFromSecretPointTile>(n, x, 0, z, PEValuesMapping.TAG_BACK_SECRET, false, true, true, false);
				Add<SpriteRenderer>(Go("sprite", t.gameObject));
				Add<PEDemeterSecretEndTint>(t.gameObject).endTint = new Color(0.5f, 1f, 0.4f, 1f); // Demeter's secret: green once resolved
			};
			Kinds['r'] = (p, x, z, n) =>
			{
				// Kinds['P'] is read when the cell is built, so only its presence at that time
				// matters. The tile it names n is fetched back for its PEPlantBridge.
				Kinds['P'](p, x, z, n);
				PESecretBridgeManager m = Manager<PESecretBridgeManager>(p, "SecretBridgeManager");
				m.bridges = Append(m.bridges, p.Get(n).GetComponent<PEPlantBridge>());
				// Kept in step with bridges, so entry i of both belongs to the i-th 'r' in reading
				// order. A set line replaces the whole array.
				m.secretsLinked = Append(m.secretsLinked, 0);
			};
			Kinds['p'] = (p, x, z, n) =>
			{
				PEGroundRootDemeterSecretTile t = p.Tile<PEGroundRootDemeterSecretTile>(n, x, 0, z, PEValuesMapping.TAG_DEMETER_SECRET_ROOT, false, true, true, false);
				t.rootFXAnimator = t.GetComponent<Animator>();
				PEGroundRootDemeterSecretFXTile fx = p.Tile<PEGroundRootDemeterSecretFXTile>(n + "fx", x, 1, z, PEValuesMapping.TAG_FX, false, true, false, false);
				fx.rootFXAnimator = fx.GetComponent<Animator>();
				t.linkedFX = fx.GetComponent<PEElementInfo>();
				t.manager = Manager<PEBadRootDemeterManager>(p, "BadRootDemeterManager");
			};
			Kinds['s'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PEWallTile w = p.Tile<PEWallTile>(n + "wall", x, 1, z, "Untagged", true, true, false, false);
				GameObject go = Go(n);
				PESecretWallTile s = Add<PESecretWallTile>(go);
				s.tileToDeactivate = w.gameObject;
				s.particleSystem = Go("particles", go);
				Add<ParticleSystem>(s.particleSystem);
				// The name points at the controller, not the wall (named n + "wall"), so set lines
				// reach PESecretWallTile as its only MonoBehaviour.
				p.named[n] = go;
			};
			Kinds['u'] = (p, x, z, n) => { p.Ground(x, z); p.Tile<PEDoorTileEndComplement>(n, x, 1, z, PEValuesMapping.TAG_DOOR_TILE, false, true, false, false); };
			Kinds['q'] = (p, x, z, n) =>
			{
				PERandomKillTile t = p.Tile<PERandomKillTile>(n, x, 0, z, PEValuesMapping.TAG_BF_RANDOM_KILL, false, true, true, false);
				t.FX_spike_Element = Anim.Add(Go("FX_spike", t.gameObject));
				t.FX_mushrom_Element = Anim.Add(Go("FX_mushroom", t.gameObject));
				t.FX_maze_Element = Anim.Add(Go("FX_maze", t.gameObject));
				Add<SpriteRenderer>(t.FX_maze_Element.gameObject);
			};
			Kinds['x'] = (p, x, z, n) =>
			{
				p.Tile<PEGroundTile>(n, x, 0, z, PEValuesMapping.TAG_POISON_FINAL, false, true, true, true);
				Add<PEGoToScene>(Anim.Add(Go("Element_Flam_end2")).gameObject); // its clip's end calls GoToGoodEnd (Cinematics)
			};
			Kinds['w'] = (p, x, z, n) =>
			{
				PECharonManager c = p.Tile<PECharonManager>(n, x, 2, z, "Untagged", false, true, false, false);
				Add<PEElementAudio>(c.gameObject).clip = Clip("charon");
				string[] dirs = { "nord", "est", "sud", "west" };
				PECharonWind[] winds = new PECharonWind[4];
				for (int i = 0; i < 4; i++)
				{
					GameObject go = Go("wind_" + dirs[i], c.gameObject);
					winds[i] = Add<PECharonWind>(go);
					winds[i].animator = Anim.Add(go);
					winds[i].supervisorAudio = Add<PESupervisorAudio>(go);
					winds[i].supervisorAudio.clips = new[] { Clip("WheelOut"), Clip("ArmsUp"), Clip("Teleport") };
					// Sets the bool field named after the wind's direction. Bool never reaches
					// resolve, so null is accepted. A missing field is silently skipped.
					SetMember(winds[i], dirs[i], "true", null);
				}
				// The dirs index order matches these four fields.
				c.nord = winds[0]; c.est = winds[1]; c.sud = winds[2]; c.west = winds[3];
				// GameObject.Find sees active objects only. This shares one HellWind_all among the
				// Charons of the scene.
				if (GameObject.Find("HellWind_all") == null)
				{
					GameObject hw = Go("HellWind_all");
					PECharonCameraParticuleManager m = Add<PECharonCameraParticuleManager>(hw);
					m.nord = Child<ParticleSystem>(hw, "nord"); m.est = Child<ParticleSystem>(hw, "est");
					m.sud = Child<ParticleSystem>(hw, "sud"); m.west = Child<ParticleSystem>(hw, "west");
				}
			};
			Kinds['y'] = (p, x, z, n) =>
			{
				PECerberManager c = p.Tile<PECerberManager>(n, x, 2, z, "Untagged", false, true, false, false);
				c.cerberAnimator = c.GetComponent<Animator>();
				Add<PECerberMouth>(Go("mouth", c.gameObject));
			};
			Kinds['z'] = (p, x, z, n) =>
			{
				p.Ground(x, z);
				PECerberTrace t = p.Tile<PECerberTrace>(n, x, 1, z, PEValuesMapping.TAG_CERBER_FX, false, true, false, false);
				// Removed at once so the trace has no Animator of its own; only the three children
				// animate.
				Object.DestroyImmediate(t.GetComponent<Animator>());
				t.children = new GameObject[3];
				// The children are named after the enum values 0 to 2 and start inactive.
				for (int i = 0; i < 3; i++) t.children[i] = Inactive(Anim.Add(Go(((PECerberTrace.AnimatorType)i).ToString(), t.gameObject)).gameObject);
			};
		}

		static T[] Append<T>(T[] a, T v)
		{
			// A null array counts as empty. Every call allocates a new array.
			a = a ?? new T[0];
			System.Array.Resize(ref a, a.Length + 1);
			a[a.Length - 1] = v;
			return a;
		}

		// Demeter's secret scene: the plant background shown when the secret is resolved, one background and particles a chapter.
		public static void SecretDemeterBackground()
		{
			PESecretDemeterBackgroundManager bg = Add<PESecretDemeterBackgroundManager>(Go(PEValuesMapping.GO_BG_SECRET_MANAGER));
			Add<SpriteRenderer>(bg.gameObject).color = new Color(1f, 1f, 1f, 0f);
			bg.background = Add<SpriteRenderer>(Go("ChapterBackground"));
			// One sprite and one pair of particle objects per chapter, indexed from 0.
			int k = PEValuesMapping.MAX_CHAPTER_PERSEPHONE;
			bg.backgroundChapter = new Sprite[k];
			bg.unresolvedParticules = new GameObject[k];
			bg.resolvedParticules = new GameObject[k];
			for (int i = 0; i < k; i++)
			{
				bg.backgroundChapter[i] = new Sprite();
				bg.unresolvedParticules[i] = Go("unresolved" + i);
				// Unresolved particles play from the start, while resolved ones start inactive.
				Add<ParticleSystem>(bg.unresolvedParticules[i]).Play();
				bg.resolvedParticules[i] = Inactive(Go("resolved" + i));
				Add<ParticleSystem>(bg.resolvedParticules[i]);
			}
		}

		// One manager a platform (Demeter's roots', the secret bridges').
		static T Manager<T>(Platform p, string name) where T : Component
		{
			GameObject go;
			// Kept in named, so each platform gets one manager and set lines can address it by
			// this name.
			if (!p.named.TryGetValue(name, out go)) p.named[name] = go = Go(name);
			return go.GetComponent<T>() ?? Add<T>(go);
		}
	}
}
