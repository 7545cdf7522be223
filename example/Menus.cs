// The Unity player's part: the menu scenes (start menu and its content), built in code with their buttons wired as the scene files wire them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Builds the start menu scenes in code and holds the helpers the Demeter and Hades menus
	/// reuse; layout tiles also use AnimatedChild, and the last two methods build parts of a
	/// chapter 10 level controller and background.
	/// </summary>
	public static class Menus
	{
		/// <summary>
		/// Maps each start scene name to its builder: the plain start scene gets only a loader and
		/// the fading screen, while the content scene gets the whole menu from BuildStartContent.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene(PEValuesMapping.SCENENAME_START, () => MenuLoader<PEGUIStartMenuLoader>());
			Engine.RegisterScene(PEValuesMapping.SCENENAME_STARTCONTENT, BuildStartContent);
		}

		// A menu scene's first part: its loader and the fading screen.
		internal static void MenuLoader<T>() where T : PEGUIMenuLoader
		{
			Scenes.FadingScreen();
			Add<T>(Go("MenuLoader"));
		}

		/// <summary>
		/// Makes a child named name under parent and gives it an Animator of the given kind through
		/// Anim.Add, returning the Animator so callers can store it; layout tiles use the default
		/// tile kind, the menu figures pass menuPersephone or menuDemeter.
		/// </summary>
		public static Animator AnimatedChild(GameObject parent, string name, string kind = "tile")
		{
			return Anim.Add(Go(name, parent), kind);
		}

		// A level button with the children the menu looks for (todo, finish, images).
		internal static Button LevelButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
		{
			Button b = Build.Button(parent, name, onClick);
			Add<Image>(Go("todo", b.gameObject));
			Add<Image>(Go("finish", b.gameObject));
			Add<PEControllerButton>(b.gameObject);
			return b;
		}

		// The quit window, its buttons named <prefix>QuitYes and <prefix>QuitNo.
		internal static GameObject Window(GameObject parent, string prefix, UnityEngine.Events.UnityAction quit, UnityEngine.Events.UnityAction cancel)
		{
			// Both buttons live under QuitWindow, which is switched off before it is returned, so
			// the window is hidden until something activates it; with prefix Demeter they are
			// DemeterQuitYes and DemeterQuitNo, and the start menu's empty prefix gives plain
			// QuitYes and QuitNo.
			GameObject q = Go("QuitWindow", parent);
			Build.Button(q, prefix + "QuitYes", quit);
			Build.Button(q, prefix + "QuitNo", cancel);
			q.SetActive(false);
			return q;
		}

		// The pad navigation for that many chapters; with the settings screen's sliders, its controller settings too.
		internal static PEControllerButtonNavigationManager Navigation(GameObject root, int chapters, Slider music = null, Slider sfx = null)
		{
			// All navigation sound goes through one AudioSource; when music is given, the
			// controller settings reuse that source and clip and read sfx in the same branch, so
			// callers pass both sliders or neither.
			GameObject nav = Go("ButtonNavigation", root);
			PEControllerButtonNavigationManager bm = Add<PEControllerButtonNavigationManager>(nav);
			bm.audioSource = Add<AudioSource>(nav);
			bm.clipSelection = Clip("selection");
			bm.clipClick = Clip("click");
			if (music != null)
			{
				PEControllerSettings cs = Add<PEControllerSettings>(Go("ControllerSettings", nav));
				cs.music = music;
				cs.soundFX = sfx;
				cs.audioSource = bm.audioSource;
				cs.clipSelection = bm.clipSelection;
				bm.buttonSettings = cs;
			}
			// Only sized here, each slot null; ChapterNavigation fills slot index, so callers'
			// indices must fall inside this count: c-1 for the start menu's chapters, 0 to 3 for
			// Demeter's chapters 6 to 9, and 0 for Hades.
			bm.chapters = new PEControllerMenuNavigationManager[chapters];
			return bm;
		}

		// ---------- STARTCONTENT: the Persephone menu ----------
		static void BuildStartContent()
		{
			// the menu's sounds: the character's teleport in/out and the move between screens
			Add<PESupervisorAudio>(Go("AudioFX")).clips = new[] { Clip("TPIn"), Clip("TPOut"), Clip(PEValuesMapping.INTERSCREEN_AUDIO) };
			GameObject root = Go("GUI_StartMenuContent");
			Add<RectTransform>(root);
			PEGUIStartMenuV2 menu = Add<PEGUIStartMenuV2>(root);
			menu.transitionScreenSecond = 0; // timed with DateTime.Now: a run has no real time
			menu.waitTimeForMove = 0;
			menu.verticalHeightRef = 1080f;
			menu.masterMixer = new AudioMixer();
			menu.sampleSFX = Add<PEElementAudio>(Go("SampleSFX", root));
			menu.sampleSFX.clip = Clip("SampleSFX");

			// Screens go under this object in the order settings, main, then each chapter; the
			// wiring matches it, with main's settings button calling PreparePreviousScreen and the
			// settings screen's button returning through PrepareNextScreen.
			GameObject screens = Go("Screens", root);
			Add<RectTransform>(screens);
			menu.screens = screens;

			// settings
			GameObject settings = Go("SettingsMenu", screens);
			Anim.Add(Go("ForeGround", settings));
			// Both sliders span -80 to 0 and report to the menu's volume handlers; they are passed
			// on to Navigation so the pad settings act on the same sliders.
			Slider music = Slider(settings, PEValuesMapping.SLIDER_MUSIC, -80f, 0f, menu.VolumeMusicChanged);
			Slider sfx = Slider(settings, PEValuesMapping.SLIDER_SFX, -80f, 0f, menu.VolumeFXChanged);
			Build.Button(settings, "ButtonUpSettings", () => menu.PrepareNextScreen(false));

			// main
			GameObject main = Go("MainMenu", screens);
			GameObject mainFg = Go("ForeGround", main);
			Anim.Add(mainFg);
			Add<PEGUIMenuForeGroundManager>(mainFg);
			AnimatedChild(mainFg, "menu_plant1");
			Build.Button(mainFg, "ButtonDown", () => menu.PrepareNextScreen(false));
			Build.Button(main, "ButtonSettings", menu.PreparePreviousScreen);
			Build.Button(main, "ButtonCredits", menu.LoadCredit);
			Build.Button(main, "ButtonExit", menu.Exit);
			Build.Button(main, "ButtonPremium", menu.GoToPremium);
			Button rating = Build.Button(main, "ButtonRating");
			PEGUIRattingButton rb = Add<PEGUIRattingButton>(rating.gameObject);
			rating.onClick.AddListener(rb.ClickRatingButton);
			Text version = Add<Text>(Go("VersionLabel", main));
			Add<PEVersionTextManager>(Go("Version", main)).versionLabel = version;
			for (int s = 0; s <= 5; s++)
			{
				// A copy of s for each pass: the lambdas would otherwise share the loop variable
				// and, called after the loop, all see 6 instead of 0 to 5.
				int state = s;
				Build.Button(main, "FillSave" + s, () => menu.FillSave(state));
			}
			Build.Button(main, "ResetAchievements", menu.ResetAchivements);

			// boss, Demeter and Hades access
			GameObject boss = Build.Button(main, "BossButton", () => menu.LoadBoss(false)).gameObject;
			Anim.Add(boss);
			Add<Image>(Go("BossIcon", boss));
			boss.GetComponent<Button>().interactable = false;
			menu.bossButon = boss;
			GameObject finalBoss = Build.Button(main, "FinalPlatformBossButton", () => menu.LoadBoss(true)).gameObject;
			finalBoss.GetComponent<Button>().interactable = false;
			menu.finalPlatformBossButon = finalBoss;
			menu.demeterAccessPlantAnimator = AnimatedChild(main, "DemeterAccessPlant");
			menu.demeterAccessPlantAnimatorB = AnimatedChild(main, "DemeterAccessPlantB");
			menu.demeterAccessEye = Inactive(Go("DemeterAccessEye", main));
			menu.demeterAccessParticles = Inactive(Go("DemeterAccessParticles", main));
			GameObject halo = Go("DemeterAccessHalo", main);
			Add<RectTransform>(halo);
			Anim.Add(halo).enabled = false;
			// One progress animator per chapter, named GO_BUTTON_PROGRESS plus its number counted
			// from 1, so the third chapter's ends in 3; each starts disabled, like the halo's own.
			for (int i = 1; i <= PEValuesMapping.MAX_CHAPTER_PERSEPHONE; i++) Anim.Add(Go(PEValuesMapping.GO_BUTTON_PROGRESS + i, halo)).enabled = false;
			menu.demeterAccessHalo = halo;
			menu.demeterCh5AccessButton = Inactive(Build.Button(main, "DemeterButton", menu.ChangeToDemeterMenu).gameObject);
			menu.hadesFireBallActive = Inactive(Go("HadesFireBallActive", main));
			menu.hadesFireBallInactive = Go("HadesFireBallInactive", main);
			GameObject hhalo = Go("HadesAccessHalo", main);
			Anim.Add(hhalo).enabled = false;
			for (int i = 1; i <= PEValuesMapping.HADES_PROGRESSION_BARS; i++) Anim.Add(Go(PEValuesMapping.GO_HADES_PROGRESS_BAR + i, hhalo)).enabled = false;
			menu.hadesAccessHalo = hhalo;
			menu.hadesCube1 = Inactive(Go("HadesCube1", main));
			menu.hadesCube2 = Inactive(Go("HadesCube2", main));
			menu.hadesCube3 = Inactive(Go("HadesCube3", main));
			menu.hadesCube4 = Inactive(Go("HadesCube4", main));
			menu.hadesCube5 = Inactive(Go("HadesCube5", main));
			menu.hadesButton = Inactive(Build.Button(main, "HadesButton", menu.toHadesMenu).gameObject);
			menu.QuitWindow = Window(root, "", menu.QuitGame, () => menu.ToggleQuitScreen(false));

			// controller navigation
			PEControllerButtonNavigationManager bm = Navigation(root, PEValuesMapping.MAX_CHAPTER_PERSEPHONE, music, sfx);
			menu.buttonManager = bm;

			// chapters 1 to 5
			for (int c = 1; c <= PEValuesMapping.MAX_CHAPTER_PERSEPHONE; c++)
			{
				// Each chapter screen gets a foreground with its figure and buttons, then a
				// LevelsChapter object carrying the level button manager, navigation slot c-1 and
				// one button per platform, so chapter 3 fills slot 2.
				GameObject ch = Go("Chapitre" + c + "Menu", screens);
				GameObject fg = Go("ForeGround", ch);
				Anim.Add(fg);
				Add<PEGUIMenuForeGroundManager>(fg);
				AnimatedChild(fg, "menu_plant1");
				Add<PEGUIPersephone>(AnimatedChild(fg, "Persephone", "menuPersephone").gameObject);
				AnimatedChild(fg, "AuraStele");
				AnimatedChild(fg, "Anm_stele");
				Build.Button(fg, "ButtonDown", () => menu.PrepareNextScreen(false));
				Build.Button(fg, "ButtonUp", menu.PreparePreviousScreen);
				// chapter 1's screen replays the first cinematic (LoadCinematic animates the current chapter screen)
				if (c == 1) Build.Button(fg, "ButtonCinematic", () => menu.LoadCinematic(1));
				GameObject levels = Go("LevelsChapter" + c, ch);
				AnimatedChild(levels, "LvlPillar");
				Add<PEGUIMenuLevelButtonManager>(levels);
				PEControllerMenuNavigationManager cn = ChapterNavigation(levels, bm, c, c - 1);
				LevelButtons(levels, cn, c, menu.LoadLevel);
				// Copied per pass so each secret lambda keeps its own chapter's number: chapter 1
				// loads secret 0, chapter 2 secret 1, and so on.
				int secret = c - 1;
				// its last digit is the chapter's slot in the saved secrets (PEGameController.GetSecretLevelState)
				Button bonus = LevelButton(levels, "LevelBonus" + c + "_" + "42433"[c - 1], () => menu.LoadSecret(secret));
				cn.levelSecret = bonus.GetComponent<PEControllerButton>();
			}

			ButtonEffects(root);
		}

		/// <summary>
		/// Counts the platforms in the chapter's data (Scenes.Chapters is zero-based, so chapter 10
		/// reads entry 9) and builds one button per platform with a two-digit level: chapter 3,
		/// platform 4 gives Level3_04, which loads level 4 and fills the navigation field level4.
		/// </summary>
		internal static void LevelButtons(GameObject levels, PEControllerMenuNavigationManager cn, int chapter, System.Action<int> load)
		{
			int count = Scenes.Data(Scenes.Chapters[chapter - 1].Value).GetPlatformList().Count;
			for (int l = 1; l <= count; l++)
			{
				int level = l;
				Button b = LevelButton(levels, "Level" + chapter + "_" + l.ToString("00"), () => load(level));
				SetLevelField(cn, "level" + l, b.GetComponent<PEControllerButton>());
			}
		}

		internal static PEControllerMenuNavigationManager ChapterNavigation(GameObject levels, PEControllerButtonNavigationManager bm, int chapter, int index)
		{
			// Links both ways, the chapter navigation to its manager and the manager's slot index
			// to it; an index outside the array sized by Navigation throws
			// IndexOutOfRangeException.
			PEControllerMenuNavigationManager cn = Add<PEControllerMenuNavigationManager>(levels);
			cn.forChapter = chapter;
			cn.manager = bm;
			bm.chapters[index] = cn;
			return cn;
		}

		internal static void ButtonEffects(GameObject root)
		{
			GameObject fx = Go("ButtonEffects", root);
			Add<PEGUIButtonEffectManager>(fx).effect = Inactive(Go("ClickEffect", fx));
		}

		internal static void SetLevelField(PEControllerMenuNavigationManager cn, string field, PEControllerButton b)
		{
			// GetField with only a name finds public fields, so a level number with no matching
			// field on the navigation class leaves that button unlinked without an error.
			System.Reflection.FieldInfo f = typeof(PEControllerMenuNavigationManager).GetField(field);
			if (f != null) f.SetValue(cn, b);
		}

		// ---------- parts of chapter 10 ----------
		// Chapter 10's level controller parts: the platform transition screen, the trash manager, particles, the desaturation.
		public static void HadesLevelParts(PELevelControllerHades lc)
		{
			// The transition screen starts fully opaque, alpha 1, and goes to the level controller
			// with its animator.
			GameObject t = Go("HadesTransition");
			PEHadesTransition tr = Add<PEHadesTransition>(t);
			tr.transitionCanvasGroup = Add<CanvasGroup>(t);
			tr.transitionCanvasGroup.alpha = 1f;
			tr.transitionAnimator = Anim.Add(t);
			lc.hadesTransition = tr;
			// An active object already named TrashManager is reused, so repeated calls share one;
			// otherwise a new object is made with the component.
			GameObject tm = GameObject.Find("TrashManager");
			lc.trashManager = tm != null ? tm.GetComponent<PETrashManager>() : Add<PETrashManager>(Go("TrashManager"));
			lc.finalParticule = Go("FinalParticles");
			Add<ParticleSystem>(Go("particles", lc.finalParticule));
			lc.ambiantParticle = Go("AmbiantParticles");
			Add<ParticleSystem>(Go("particles", lc.ambiantParticle));
			lc.desaturateScript = Add<PEDesaturateFadePostProcess>(Go("DesaturateCamera"));
		}

		// Chapter 10's background: one picture a platform.
		public static void HadesBackground(GameObject bg)
		{
			PEHadesBackgroundsManager m = Add<PEHadesBackgroundsManager>(bg);
			// One entry per chapter 10 platform in three parallel arrays, index i being platform
			// i: with three platforms the sprites are hadesBackground0 to hadesBackground2, each
			// at z 10 with scale one.
			int n = Scenes.Data(typeof(chapter_10_hades_data)).GetPlatformList().Count;
			m.backgrounds = new Sprite[n];
			m.backgroundPositions = new Vector3[n];
			m.backgroundScales = new Vector3[n];
			for (int i = 0; i < n; i++)
			{
				m.backgrounds[i] = new Sprite();
				m.backgrounds[i].name = "hadesBackground" + i;
				m.backgroundPositions[i] = new Vector3(0, 0, 10);
				m.backgroundScales[i] = Vector3.one;
			}
			m.backgroundGameObject = bg;
		}
	}
}
