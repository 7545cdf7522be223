// The Unity player's part: the cinematic scenes, built in code, with a small timeline that plays each one for its length in game time.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Cinematics
	{
		public static void Register()
		{
			// The length is the scene's game time in seconds. The flag adds the opening wall's
			// sound and prop.
			Reg<FirstCinematicScript>(PEValuesMapping.SCENENAME_CINEMATIC_1, 12f, true);
			Reg<EndCinematic01Script>(PEValuesMapping.SCENENAME_CINEMATIC_END1, 12f, false);
			Reg<PreEndCinematicScript>(PEValuesMapping.SCENENAME_CINEMATIC_PRE_END, 8f, false);
			Reg<EndCinematic02Script>(PEValuesMapping.SCENENAME_CINEMATIC_END2, 12f, false);
			Reg<FirstDemeterCinematicScript>(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_1, 12f, true);
			Reg<DemeterCinematicCh9Script>(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_2, 12f, true);
			Reg<EndDemeterCinematicScript>(PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END, 12f, false);
			Reg<FirstHadesCinematicScript>(PEValuesMapping.SCENENAME_HADES_CINEMATIC_1, 12f, true);
			Reg<EndHadesCinematicScript>(PEValuesMapping.SCENENAME_HADES_CINEMATIC_END, 12f, false);
			// the boss's closing flames (Element_Flam_end2, beside the final poison): the end of their "startFlames" clip calls PEGoToScene.GoToGoodEnd
			Engine.AnimatorTriggered += (a, trigger) =>
			{
				// Triggers on objects without PEGoToScene are ignored. Each matching trigger adds
				// another Timed, and each of those sends once.
				if (trigger != "startFlames" || a.GetComponent<PEGoToScene>() == null) return;
				Timed t = Add<Timed>(a.gameObject);
				t.delay = FlamesLength;
				// SendMessage calls GoToGoodEnd by name on any component of the object.
				t.action = () => a.gameObject.SendMessage("GoToGoodEnd");
			};
		}

		/// <summary>
		/// Seconds from the "startFlames" trigger to GoToGoodEnd.
		/// </summary>
		public const float FlamesLength = 3f;

		static void Reg<T>(string scene, float length, bool wall) where T : PECinematicScript
		{
			Engine.RegisterScene(scene, () => BuildCinematic<T>(length, wall));
		}

		static Image Hidden(GameObject parent, string name)
		{
			Image i = Child<Image>(parent, name);
			i.color = new Color(1f, 1f, 1f, 0f);
			return i;
		}

		static void BuildCinematic<T>(float length, bool wall) where T : PECinematicScript
		{
			// the China version's director, which FirstHadesCinematicScript removes
			if (typeof(T) == typeof(FirstHadesCinematicScript)) Add<T>(Go(PEValuesMapping.CINEMATIC_DIRECTOR_CHINA));
			T director = Add<T>(Go("CinematicDirector"));
			Add<PEGUICinematicMenu>(Go("GUI_cinematic"));
			PEFadingScreenGUI fading = Scenes.FadingScreen();

			// The skip button calls EndCinematic directly and does not stop this timeline.
			Button skip = Build.Button(null, "SkipCinematic", director.EndCinematic);
			// The timeline makes the button interactable once the arrow becomes visible.
			skip.interactable = false;
			PESkipCinematicButton s = Add<PESkipCinematicButton>(skip.gameObject);
			s.ArrowA = Hidden(skip.gameObject, "ArrowA");
			s.ArrowB = Hidden(skip.gameObject, "ArrowB");
			s.ControllerButtonBG = Hidden(skip.gameObject, "ControllerButtonBG");
			s.ControllerButtonLetter = Hidden(skip.gameObject, "ControllerButtonLetter");
			s.ControllerButtonCanevas = Hidden(skip.gameObject, "ControllerButtonCanevas");
			s.particles = Child<ParticleSystem>(skip.gameObject, "Particles");

			CinematicTimeline t = Add<CinematicTimeline>(Go("Timeline"));
			t.director = director;
			t.length = length;
			t.fading = fading;
			t.skip = skip;
			t.arrow = s.ArrowA;
			if (wall)
			{
				// the opening wall's sound and a prop that removes itself, signalled half way
				PEAudioManager am = Add<PEAudioManager>(Go("AudioManager"));
				am.cinematicWallOpen = Clip("cinematicWallOpen", 2f);
				t.wall = Add<PECinematicWallSoundHandel>(Go("CinematicWall"));
				t.prop = Add<PESelfDestroy>(Go("CinematicProp"));
			}
		}
	}

	// A cinematic's timeline: fades in, shows the skip button once visible, signals the props half way and calls the director's EndCinematic at the end.
	public class CinematicTimeline : MonoBehaviour
	{
		public PECinematicScript director;
		public PEFadingScreenGUI fading;
		public float length;
		public Button skip;
		public Image arrow;
		public PECinematicWallSoundHandel wall;
		public PESelfDestroy prop;
		float start;
		bool halfDone;

		void Start()
		{
			start = Time.time;
			fading.FadeOut();
		}

		void Update()
		{
			// This is evaluated every frame, so the button follows ArrowA's alpha both ways. All
			// arrows start at alpha 0.
			skip.interactable = arrow.color.a > 0f;
			float time = Time.time - start;
			// Props are signalled once at half the length. A 12 s scene signals them at 6 s, an 8
			// s scene at 4 s.
			if (!halfDone && time >= length / 2f)
			{
				halfDone = true;
				if (wall != null) wall.PlayACinematicWallOpen();
				if (prop != null) prop.Destroy();
			}
			if (time >= length)
			{
				// The component is disabled before the call, so EndCinematic runs once from here
				// even though the time stays past length.
				enabled = false;
				if (director != null) director.EndCinematic();
			}
		}
	}
}
