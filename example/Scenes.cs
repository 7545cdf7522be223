// The Unity player's part: the scenes that the scripts load, built in code (splash, start choice, chapters), and the prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using static Example.Build;

namespace Example
{
	public static class Scenes
	{
		/// <summary>
		/// The default first scene for Program, and the one scene LoadFirst loads without the
		/// persistent objects first.
		/// </summary>
		public const string Splash = "Splash";
		// What the splash holds that lives on (game controller, music, plug-ins, achievements, ES2), for another first scene.
		const string Persistent = "Persistent";

		// The chapter scenes: scene name -> level data type
		public static readonly List<KeyValuePair<string, Type>> Chapters = new List<KeyValuePair<string, Type>>
		{
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_1, typeof(chapter_1_limbo_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_2, typeof(chapter_2_lust_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_3, typeof(chapter_3_gluttony_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_4, typeof(chapter_4_greed_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_5, typeof(chapter_5_anger_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_6, typeof(chapter_6_demeter_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_7, typeof(chapter_7_demeter_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_8, typeof(chapter_8_demeter_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_9, typeof(chapter_9_demeter_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHAPTER_10, typeof(chapter_10_hades_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_BOSS, typeof(chapter_finalBossFight_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_SECRET, typeof(chapter_secret_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_SECRET_DEMETER, typeof(chapter_secret_demeter_data)),
			new KeyValuePair<string, Type>(PEValuesMapping.SCENENAME_CHOICE, typeof(chapter_startChoices_data)),
		};

		// The level data of a type, read without making it live (its methods use no field).
		public static IPELevelData Data(Type t)
		{
			// GetUninitializedObject runs no constructor and no field initializer. Each call
			// returns a new object. The cast throws InvalidCastException if the type does not
			// implement IPELevelData.
			return (IPELevelData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>
		/// Registration order: splash and persistent, menus and cinematics, then each chapter's
		/// level scene. Each chapter is followed by one scene per name in its platform list, then
		/// the solution scene, and finally the prefabs.
		/// </summary>
		public static void RegisterAll()
		{
			Engine.RegisterScene(Splash, BuildSplash);
			Engine.RegisterScene(Persistent, BuildPersistent);
			Menus.Register();
			MenusOther.Register(); Cinematics.Register();
			foreach (KeyValuePair<string, Type> c in Chapters)
			{
				string scene = c.Key;
				Type data = c.Value;
				Engine.RegisterScene(scene, () => BuildLevelScene(scene, data));
				List<string> platforms = Data(data).GetPlatformList();
				for (int i = 0; i < platforms.Count; i++)
				{
					string p = platforms[i];
					// The lambda below must capture a per-iteration copy. Capturing the for
					// variable i would give every platform builder its final value, so with three
					// platforms each would see 3.
					int index = i;
					// Each platform builder gets its own data object instead of sharing one across
					// the chapter's platforms.
					IPELevelData d = Data(data);
					Engine.RegisterScene(p, () => Layouts.BuildPlatform(p, d, index));
				}
			}
			Engine.RegisterScene(PEValuesMapping.SCENENAME_SOLUTION, BuildSolutionScene);
			Prefabs.Register();
		}

		// The first scene (the splash by default): another one gets the splash's persistent objects built before it.
		public static void LoadFirst(string scene)
		{
			// The splash is not given the persistent scene first, since BuildSplash calls
			// BuildPersistent itself. Doing both would build those objects twice.
			if (scene != Splash) Engine.LoadFirstScene(Persistent);
			Engine.LoadFirstScene(scene);
		}

		// ---------- splash (the first scene) ----------
		static void BuildSplash()
		{
			// The splash holds the persistent objects itself, so it is a complete first scene on
			// its own.
			BuildPersistent();
			PEFadingScreenGUI fading = FadingScreen();
			PEGUISplashFading splash = Add<PEGUISplashFading>(Go("GUI_Splash"));
			splash.fadingScreen = fading;
			// the splash logo's animation ends with an event that fades to the next scene
			Timed logo = Add<Timed>(Go("SplashLogo"));
			// Three seconds after the start, the Timed component runs the action, which calls
			// CallFadeIn on the splash fader.
			logo.delay = 3f;
			logo.action = () => splash.CallFadeIn("");
		}

		static void BuildPersistent()
		{
			GameObject gc = Go("GameController");
			PEGameController g = Add<PEGameController>(gc);
			g.unifedSpeed = 0.2f;
			g.maxMoveStack = 5;
			g.moveAccelerationThreshold = 2;

			GameObject mm = Go("MusicManager");
			PEMusicManager m = Add<PEMusicManager>(mm);
			// The four music-manager audio sources are separate named children of the MusicManager
			// object.
			m.MusicAudioSource = Child<AudioSource>(mm, "Music");
			m.AmbientAudioSource = Child<AudioSource>(mm, "Ambient");
			m.introMenuAudioSource = Child<AudioSource>(mm, "IntroMenu");
			m.AmbientCerber = Child<AudioSource>(mm, "AmbientCerber");
			m.musicIntroMenu = Clip("introMenu", 5f);
			m.musicsStartMenu = Clips("startMenu", 2);
			m.musicsChapter1 = Clips("chapter1"); m.musicsChapter2 = Clips("chapter2"); m.musicsChapter3 = Clips("chapter3");
			m.musicsChapter4 = Clips("chapter4"); m.musicsChapter5 = Clips("chapter5"); m.musicsChapter6 = Clips("chapter6");
			m.musicsChapter7 = Clips("chapter7"); m.musicsChapter8 = Clips("chapter8"); m.musicsChapter9 = Clips("chapter9");
			m.musicsChapter10 = Clips("chapter10"); m.musicsBoss = Clips("boss"); m.musicsChapterSecret = Clips("secret");
			m.musicAmbient1 = Clip("ambient1", 60); m.musicAmbient2 = Clip("ambient2", 60); m.musicAmbient3 = Clip("ambient3", 60);
			m.musicAmbient4 = Clip("ambient4", 60); m.musicAmbient5 = Clip("ambient5", 60); m.musicAmbient6 = Clip("ambient6", 60);
			m.musicAmbient7 = Clip("ambient7", 60); m.musicAmbient8 = Clip("ambient8", 60); m.musicAmbient9 = Clip("ambient9", 60);
			m.musicAmbient10 = Clip("ambient10", 60); m.musicAmbientBoss = Clip("ambientBoss", 60);
			m.musicAmbiantEnd01 = Clip("ambientEnd01", 60); m.musicAmbiantCerber = Clip("ambientCerber", 60);
			m.musicAmbiantDemeterEnd = Clip("ambientDemeterEnd", 60);
			m.musicEnd2 = Clips("end2"); m.musicsDemeterMenu = Clips("demeterMenu"); m.musicsDemeterEnd = Clips("demeterEnd");
			m.musicsHadesMenu = Clips("hadesMenu");

			// These three managers are added with no field set.
			Add<PEPluginsManager>(Go("PluginsManager"));
			Add<PEAchievementManager>(Go("AchievementManager"));
			Add<ES2Init>(Go("ES2Init"));
		}

		/// <summary>
		/// The name falls back to PEValuesMapping.FADING_SCREEN when null. The RectTransform,
		/// CanvasGroup and Image go on first, and the PEFadingScreenGUI component is returned.
		/// </summary>
		public static PEFadingScreenGUI FadingScreen(string name = null)
		{
			GameObject go = Go(name ?? PEValuesMapping.FADING_SCREEN);
			Add<RectTransform>(go);
			Add<CanvasGroup>(go);
			Add<UnityEngine.UI.Image>(go);
			return Add<PEFadingScreenGUI>(go);
		}

		// ---------- a level scene (chapters, boss, secrets, start choice) ----------
		static void BuildLevelScene(string scene, Type dataType)
		{
			// Hades is chosen by scene name (chapter 10 only). Demeter is chosen by data type:
			// chapters 6 to 9 and the Demeter secret.
			bool hades = scene == PEValuesMapping.SCENENAME_CHAPTER_10;
			PESceneChoiceManager choice = null;
			bool demeter = dataType == typeof(chapter_6_demeter_data) || dataType == typeof(chapter_7_demeter_data)
				|| dataType == typeof(chapter_8_demeter_data) || dataType == typeof(chapter_9_demeter_data) || dataType == typeof(chapter_secret_demeter_data);
			if (scene == PEValuesMapping.SCENENAME_CHOICE)
			{
				// must wake before the level controller: it turns the start-choice mode on
				choice = Add<PESceneChoiceManager>(Go(PEValuesMapping.START_CHOICE_MANAGER));
				// The choice manager gets an object named GUI_menu. Its fading screen is assigned
				// only at the end, once LevelCommon has built it.
				choice.GUI_menu = Go("GUI_menu");
			}
			if (scene == PEValuesMapping.SCENENAME_BOSS) Add<PEBossFightManager>(Go(PEValuesMapping.BOSS_FIGHT_MANAGER));
			if (scene == PEValuesMapping.SCENENAME_SECRET)
			{
				PESecretBackgroundManager bg = Add<PESecretBackgroundManager>(Go(PEValuesMapping.GO_BG_SECRET_MANAGER));
				// One empty sprite per Persephone chapter, with a SpriteRenderer on the same
				// object.
				bg.backgroundChapter = Backgrounds(PEValuesMapping.MAX_CHAPTER_PERSEPHONE);
				Add<SpriteRenderer>(bg.gameObject);
			}
			if (scene == PEValuesMapping.SCENENAME_SECRET_DEMETER) Layouts.SecretDemeterBackground();
			if (hades) Add<PETrashManager>(Go("TrashManager"));

			GameObject lcGo = Go("LevelController");
			// The Hades controller type is used only when hades is true, which makes the cast at
			// HadesLevelParts valid.
			PELevelController lc = hades ? Add<PELevelControllerHades>(lcGo) : Add<PELevelController>(lcGo);
			Add<IsoSorting>(lcGo);
			// AddComponent is given the chapter's data type, so that type must be a component as
			// well as an IPELevelData.
			lc.levelData = lcGo.AddComponent(dataType);
			lc.usingDemeter = demeter;
			lc.usingHades = hades;
			if (hades) Menus.HadesLevelParts((PELevelControllerHades)lc);
			PEFadingScreenGUI fading = LevelCommon(lc);
			// The start-choice manager takes the fading screen's GameObject, not the
			// PEFadingScreenGUI component.
			if (choice != null) choice.blackFadingScreen = fading.gameObject;
		}

		// What every level scene holds besides the controller and its data: GUI, background, cameras, LeanTouch, fading screen.
		public static PEFadingScreenGUI LevelCommon(PELevelController lc)
		{
			GameObject gui = Go("guiIngame");
			PEGUIIngameController ig = Add<PEGUIIngameController>(gui);
			ig.GUI = Go("GUI", gui);
			ig.helpButton = Go("HelpButton", ig.GUI);
			// The reset and back buttons go under GUI, while the help button sits under the
			// HelpButton child. Each is wired to a PEGUIIngameController callback.
			Button(ig.GUI, "ResetButton", ig.ResetClicked);
			Button(ig.helpButton, "Help", ig.HelpClicked);
			Button(ig.GUI, "BackButton", ig.BackToMenu);
			Controls.LevelGui(gui, ig.GUI);
			lc.guiIngame = gui;

			GameObject bg = Go("Background");
			Add<SpriteRenderer>(bg);
			// The Hades background is set up only when the controller passed in is a
			// PELevelControllerHades.
			if (lc is PELevelControllerHades) Menus.HadesBackground(bg);
			lc.background = bg;

			GameObject cams = Go(PEValuesMapping.CAMERAS);
			Iso(cams, Vector3.zero);
			Add<Camera>(Go("Camera", cams));
			Add<Lean.Touch.LeanTouch>(Go("LeanTouch"));
			return FadingScreen();
		}

		static Sprite[] Backgrounds(int n)
		{
			Sprite[] s = new Sprite[n];
			// n empty sprites; n of zero returns an empty array.
			for (int i = 0; i < n; i++) s[i] = new Sprite();
			return s;
		}

		// ---------- the solution scene: one controller for Persephone/Demeter, one for Hades (the wrong one destroys itself) ----------
		static void BuildSolutionScene()
		{
			// Pass k = 0 builds the Persephone/Demeter controller and pass k = 1 the Hades one.
			// Each object carries its own solution_chapter_data, PESolutionManager, controller and
			// IsoSorting.
			List<PELevelController> lcs = new List<PELevelController>();
			List<PESolutionManager> sms = new List<PESolutionManager>();
			for (int k = 0; k < 2; k++)
			{
				GameObject go = Go("LevelController" + (k == 1 ? "Hades" : ""));
				solution_chapter_data data = Add<solution_chapter_data>(go);
				PESolutionManager sm = Add<PESolutionManager>(go);
				sm.hadesSolution = k == 1;
				PELevelController lc = k == 1 ? Add<PELevelControllerHades>(go) : Add<PELevelController>(go);
				Add<IsoSorting>(go);
				lc.levelData = data;
				lc.usingHades = k == 1;
				if (k == 1) Menus.HadesLevelParts((PELevelControllerHades)lc);
				lcs.Add(lc);
				sms.Add(sm);
			}
			// The shared GUI and background are built once, for the first controller. The loop
			// then gives both controllers the same guiIngame and background.
			LevelCommon(lcs[0]);
			foreach (PELevelController lc in lcs)
			{
				lc.guiIngame = lcs[0].guiIngame;
				lc.background = lcs[0].background;
			}
			// Both solution managers drive the same in-game GUI controller.
			foreach (PESolutionManager sm in sms) sm.gui = lcs[0].guiIngame.GetComponent<PEGUIIngameController>();
			// as the scene's timeline does: the replay starts once the platform is shown
			Add<SolutionStarter>(Go("SolutionTimeline"));
		}
	}

	// The solution scene's timeline: starts the replay after the platform appeared.
	public class SolutionStarter : MonoBehaviour
	{
		/// <summary>
		/// A negative value means the delay has not been armed yet. The first Update sets it to 1.5
		/// seconds after the current time.
		/// </summary>
		float at = -1;
		void Update()
		{
			if (at < 0) at = Time.time + 1.5f;
			if (Time.time < at) return;
			// Starts the first PESolutionManager found. The component disables itself whether or
			// not one was found, so this runs only once.
			PESolutionManager sm = FindObjectOfType<PESolutionManager>();
			if (sm != null) sm.StartSowingSolution();
			enabled = false;
		}
	}
}
