// The Unity player's part: the Demeter and Hades menus, the credits and the notice ("HW") screen, built in code with their buttons wired as the scene files wire them.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Builds the Demeter, Hades, credits and notice scenes with Menus' helpers; the Demeter
	/// content follows the start menu's pattern for chapters 6 to 9, while the Hades content has a
	/// single screen for chapter 10.
	/// </summary>
	public static class MenusOther
	{
		// The notice screen: no code names its scene.
		public const string Notice = "HW";

		/// <summary>
		/// Demeter and Hades each get a loader scene plus a content scene, like the start menu; the
		/// credits and notice scenes each have one builder and no loader.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene(PEValuesMapping.SCENENAME_DEMETER, () => Menus.MenuLoader<PEGUIDemeterMenuLoader>());
			Engine.RegisterScene(PEValuesMapping.SCENENAME_DEMETERCONTENT, BuildDemeterContent);
			Engine.RegisterScene(PEValuesMapping.SCENENAME_HADES, () => Menus.MenuLoader<PEGUIHadesMenuLoader>());
			Engine.RegisterScene(PEValuesMapping.SCENENAME_HADESCONTENT, BuildHadesContent);
			Engine.RegisterScene(PEValuesMapping.SCENENAME_CREDIT, BuildCredits);
			Engine.RegisterScene(Notice, BuildNotice);
		}

		// ---------- DEMETERCONTENT: the Demeter menu (settings, main, chapters 6 to 9) ----------
		static void BuildDemeterContent()
		{
			// Same three sounds as the start menu; the Hades menu below gets only the first two.
			Add<PESupervisorAudio>(Go("AudioFX")).clips = new[] { Clip("TPIn"), Clip("TPOut"), Clip(PEValuesMapping.INTERSCREEN_AUDIO) };
			GameObject root = Go("GUI_DemeterMenuContent");
			Add<RectTransform>(root);
			PEGUIDemeterMenu menu = Add<PEGUIDemeterMenu>(root);
			menu.transitionScreenSecond = 0; // timed with DateTime.Now: a run has no real time
			menu.waitTimeForMove = 0;
			menu.verticalHeightRef = 1080f;
			menu.masterMixer = new AudioMixer();
			menu.sampleSFX = Add<PEElementAudio>(Go("SampleSFX", root));
			menu.sampleSFX.clip = Clip("SampleSFX");
			GameObject screens = Go("Screens", root);
			Add<RectTransform>(screens);
			menu.screens = screens;

			GameObject settings = Go("SettingsMenu", screens);
			Anim.Add(Go("ForeGround", settings));
			Slider music = Slider(settings, PEValuesMapping.SLIDER_MUSIC, -80f, 0f, menu.VolumeMusicChanged);
			Slider sfx = Slider(settings, PEValuesMapping.SLIDER_SFX, -80f, 0f, menu.VolumeFXChanged);
			// Settings and main buttons carry Demeter in their names, except ButtonDown, which
			// keeps the start menu's name.
			Build.Button(settings, "DemeterSettingsUp", () => menu.PrepareNextScreen(false));

			GameObject main = Go("MainMenu", screens);
			GameObject mainFg = Go("ForeGround", main);
			Anim.Add(mainFg);
			Add<PEGUIMenuForeGroundManager>(mainFg);
			Menus.AnimatedChild(mainFg, "menu_plant1");
			Build.Button(mainFg, "ButtonDown", () => menu.PrepareNextScreen(false));
			Build.Button(main, "DemeterSettings", menu.PreparePreviousScreen);
			Build.Button(main, "DemeterCredits", menu.LoadCredit);
			Build.Button(main, "DemeterExit", menu.Exit);
			Build.Button(main, "DemeterPremium", menu.GoToPremium);
			Build.Button(main, "DemeterToPersephone", menu.ToPersephoneMenu);
			// As in the start menu, the Hades access parts start hidden, apart from the inactive
			// fire ball and the halo, whose animators are disabled instead.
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
			menu.hadesButton = Inactive(Build.Button(main, "DemeterToHades", menu.ToHadesMenu).gameObject);
			// The Demeter prefix names the quit buttons DemeterQuitYes and DemeterQuitNo.
			menu.QuitWindow = Menus.Window(root, "Demeter", menu.QuitGame, () => menu.ToggleQuitScreen(false));

			// Four navigation slots, one per chapter 6 to 9; ChapterNavigation below maps chapter
			// c to slot c-6, so chapter 6 takes 0 and chapter 9 takes 3.
			PEControllerButtonNavigationManager bm = Menus.Navigation(root, 4, music, sfx);
			menu.buttonManager = bm;

			for (int c = 6; c <= 9; c++)
			{
				GameObject ch = Go("Chapitre" + c + "Menu", screens);
				GameObject fg = Go("ForeGround", ch);
				Anim.Add(fg);
				Add<PEGUIMenuForeGroundManager>(fg);
				Menus.AnimatedChild(fg, "menu_plant1");
				Add<PEGUIDemeter>(Menus.AnimatedChild(fg, "Demeter", "menuDemeter").gameObject);
				Menus.AnimatedChild(fg, "AuraStele");
				Menus.AnimatedChild(fg, "Anm_stele");
				Build.Button(fg, "ButtonDown", () => menu.PrepareNextScreen(false));
				// The up button carries the chapter number, such as DemeterUp7, so each chapter
				// screen's button has its own name.
				Build.Button(fg, "DemeterUp" + c, menu.PreparePreviousScreen);
				// the chapter 6 and 9 screens replay their cinematic (LoadCinematic needs a chapter screen)
				if (c == 6) Build.Button(fg, "DemeterCinematic2", () => menu.LoadCinematic(2));
				if (c == 9) Build.Button(fg, "DemeterCinematic3", () => menu.LoadCinematic(3));
				GameObject levels = Go("LevelsChapter" + c, ch);
				Menus.AnimatedChild(levels, "LvlPillar");
				Add<PEGUIMenuLevelButtonManager>(levels);
				PEControllerMenuNavigationManager cn = Menus.ChapterNavigation(levels, bm, c, c - 6);
				// LevelButtons reads chapter c's platform list, naming the buttons like Level8_02
				// for chapter 8, platform 2.
				Menus.LevelButtons(levels, cn, c, menu.LoadLevel);
				// a chapter's secret is its third secret state (PEGameController.SetChapterSecretState); secret number c-1 (5..8)
				int secret = c - 1;
				// Every Demeter secret button ends in _3, such as LevelBonus7_3 for chapter 7,
				// which loads secret 6.
				cn.levelSecret = Menus.LevelButton(levels, "LevelBonus" + c + "_3", () => menu.LoadSecret(secret)).GetComponent<PEControllerButton>();
			}
			Menus.ButtonEffects(root);
		}

		// ---------- HADESCONTENT: the Hades menu (chapter 10) ----------
		static void BuildHadesContent()
		{
			// Only two sounds here, with no interscreen one, and none of the transition timings,
			// sliders or mixer the other content menus set.
			Add<PESupervisorAudio>(Go("AudioFX")).clips = new[] { Clip("TPIn"), Clip("TPOut") };
			GameObject root = Go("GUI_HadesMenuContent");
			Add<RectTransform>(root);
			PEGUIHadesMenu menu = Add<PEGUIHadesMenu>(root);
			GameObject screens = Go("Screens", root);
			Add<RectTransform>(screens);
			menu.screens = screens;
			GameObject hm = Go("HadesMenu", screens);
			Build.Button(hm, "HadesToPersephone", menu.ToPersephoneMenu);
			Build.Button(hm, "HadesToDemeter", menu.ToDemeterMenu);
			Build.Button(hm, "HadesCredits", menu.LoadCredit);
			Build.Button(hm, "HadesExit", menu.Exit);
			Build.Button(hm, "HadesCinematic1", () => menu.LoadCinematic(1));
			menu.QuitWindow = Menus.Window(root, "Hades", menu.QuitGame, () => menu.ToggleQuitScreen(false));

			// No sliders, so no controller settings object; one slot, filled at index 0 for
			// chapter 10 below.
			PEControllerButtonNavigationManager bm = Menus.Navigation(root, 1);
			menu.buttonManager = bm;
			GameObject levels = Go("LevelsChapter", hm);
			Menus.AnimatedChild(levels, "LvlPillar");
			Add<PEGUIMenuLevelButtonManager>(levels);
			// Chapter 10's level buttons come from its platform list, the same count
			// HadesBackground uses for its pictures.
			Menus.LevelButtons(levels, Menus.ChapterNavigation(levels, bm, 10, 0), 10, menu.LoadLevel);
			Menus.ButtonEffects(root);
		}

		// ---------- the credits ----------
		static void BuildCredits()
		{
			// A fading screen, then the credits controller, with each button wired to one of its
			// methods; these buttons get no navigation or level parts.
			Scenes.FadingScreen();
			GameObject root = Go("GUI_creditMenu");
			PEGUICreditMenuController c = Add<PEGUICreditMenuController>(root);
			Build.Button(root, "CreditsBack", c.Back);
			Build.Button(root, "CreditsQuit", c.QuitApplication);
			Build.Button(root, "CreditsInternet", c.BtInternetClicked);
			Build.Button(root, "CreditsInstagram", c.BtInstagramClicked);
			Build.Button(root, "CreditsFacebook", c.BtFacebookClicked);
			Build.Button(root, "CreditsTwitter", c.BtTwitterClicked);
			Build.Button(root, "CreditsDiscord", c.BtDiscordClicked);
			Build.Button(root, "CreditsWishlist", c.BtWishlistSteamClicked);
		}

		// ---------- the notice screen ----------
		static void BuildNotice()
		{
			// Like the credits: a fading screen, then one controller and a single NoticeNext
			// button calling its Next.
			Scenes.FadingScreen();
			PEGUIHWMenuController hw = Add<PEGUIHWMenuController>(Go("GUI_HWMenu"));
			Build.Button(hw.gameObject, "NoticeNext", hw.Next);
		}
	}
}
