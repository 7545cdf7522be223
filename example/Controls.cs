// The Unity player's part: the level GUI's pieces for the other ways to play (swipe arrows, controller glyphs, touch hints).
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Controls
	{
		// Added to every level's GUI (guiIngame and its GUI root): swipe arrows, the pad's glyph beside each button, the swipe/quad hints.
		public static void LevelGui(GameObject gui, GameObject guiRoot)
		{
			GameObject swipe = Go("ArrowSwipe", gui);
			PEGUIArrowSwipeManager sm = Add<PEGUIArrowSwipeManager>(swipe);
			sm.arrowNord = Inactive(Go("ArrowNord", swipe));
			sm.arrowEst = Inactive(Go("ArrowEst", swipe));
			sm.arrowSud = Inactive(Go("ArrowSud", swipe));
			sm.arrowWest = Inactive(Go("ArrowWest", swipe));
			foreach (string button in new[] { "ResetButton", "BackButton", "HelpButton" })
			{
				Transform b = guiRoot.transform.Find(button);
				if (b != null) Glyph(b.gameObject);
			}
			GameObject help = Go("VisualHelp", gui);
			PEPlayerVisualHelp vh = Add<PEPlayerVisualHelp>(help);
			vh.swipeGesture = Go("SwipeGesture", help);
			vh.quadGesture = Go("QuadGesture", help);
		}

		// The pad's button drawn beside a GUI button: hidden without a controller, else the Xbox or PlayStation picture.
		static void Glyph(GameObject parent)
		{
			GameObject go = Go("ControllerImage", parent);
			Add<Image>(go);
			PEControllerImages ci = Add<PEControllerImages>(go);
			ci.xboxImage = Go("Xbox", go);
			Add<Image>(ci.xboxImage);
			ci.playstationInage = Go("Playstation", go);
			Add<Image>(ci.playstationInage);
		}
	}
}
