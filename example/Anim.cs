// The Unity player's part: animator controllers with their clips, and the delivery of the clips' animation events.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static class Anim
	{
		// One table: controller kind -> clips (trigger that starts it, clip name, length, events "function[:argument]").
		// An event's argument "*" is replaced by the clip's name.
		static Dictionary<string, string[]> table;
		static Dictionary<string, string[]> Table { get { return table ?? (table = MakeTable()); } }
		static Dictionary<string, string[]> MakeTable() { return new Dictionary<string, string[]>
		{
			{ "box", new[] { "fall|Box_fall|0.5", "inWater|Box_fallinwater|0.5", "fallSpike|boxFallSpike|0.5", "burn|box_burn|0.5", "break|boxBreaks|0.5" } },
			{ "trash", new[] { "fall|Trash_Fall|0.5", "spikes|Trash_Spike|0.5", "ate|Trash_Destroy|0.5" } },
			// the character: the departure's end takes the game back to the menu (PEMainCharacter forwards to PEGameController.CallTransitionToMenu)
			{ "character", new[] { PEValuesMapping.ANIMATOR_PROP_DEPARTURE + "|Departure|0.6|DepartureEnd", "plantSeed|D_PlantSeed|0.5" } },
			// a chapter screen's character: the end of its "OutMenu" lets the menu move its screens
			{ "menuPersephone", new[] { "OutMenu|Persephone_out|0.3|EndAnimationOut" } },
			{ "menuDemeter", new[] { "OutMenu|Demeter_out|0.3|EndAnimationOut" } },
			// a bad root of the secret platforms: its death shown, it tells its manager
			{ "badRoot", new[] { "die|BadRoot_die|0.3|LaunchHitEvents" } },
			{ "tile", new string[0] },
		}; }

		static readonly Dictionary<string, RuntimeAnimatorController> controllers = new Dictionary<string, RuntimeAnimatorController>();
		static readonly Dictionary<RuntimeAnimatorController, Dictionary<string, AnimationClip>> byTrigger = new Dictionary<RuntimeAnimatorController, Dictionary<string, AnimationClip>>();

		class Pending { public float due; public GameObject target; public AnimationClip clip; }
		static readonly List<Pending> pending = new List<Pending>();
		static bool hooked;

		public static void Hook()
		{
			if (hooked) return;
			hooked = true;
			Engine.AnimatorTriggered += OnTrigger;
		}

		public static void Clear() { pending.Clear(); }

		// Adds an Animator of the given kind to the object.
		public static Animator Add(GameObject go, string kind = "tile")
		{
			Animator a = go.GetComponent<Animator>();
			if (a == null) a = go.AddComponent<Animator>();
			a.runtimeAnimatorController = Controller(kind);
			return a;
		}

		public static RuntimeAnimatorController Controller(string kind)
		{
			RuntimeAnimatorController c;
			if (controllers.TryGetValue(kind, out c)) return c;
			List<AnimationClip> clips = new List<AnimationClip>();
			Dictionary<string, AnimationClip> map = new Dictionary<string, AnimationClip>();
			string[] rows;
			if (!Table.TryGetValue(kind, out rows)) rows = new string[0];
			foreach (string row in rows)
			{
				string[] p = row.Split('|');
				AnimationClip clip = new AnimationClip();
				clip.name = p[1];
				clip.length = float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture);
				for (int i = 3; i < p.Length; i++)
				{
					string[] f = p[i].Split(':');
					AnimationEvent e = new AnimationEvent();
					e.functionName = f[0];
					e.stringParameter = f.Length > 1 ? (f[1] == "*" ? clip.name : f[1]) : null;
					e.time = clip.length;
					clip.AddEvent(e);
				}
				clips.Add(clip);
				map[p[0]] = clip;
			}
			c = new RuntimeAnimatorController();
			c.animationClips = clips.ToArray();
			controllers[kind] = c;
			byTrigger[c] = map;
			return c;
		}

		static void OnTrigger(Animator animator, string trigger)
		{
			if (animator == null || animator.runtimeAnimatorController == null) return;
			Dictionary<string, AnimationClip> map;
			AnimationClip clip;
			if (!byTrigger.TryGetValue(animator.runtimeAnimatorController, out map) || !map.TryGetValue(trigger, out clip)) return;
			pending.Add(new Pending { due = Time.time + clip.length, target = animator.gameObject, clip = clip });
		}

		// Called after each frame: delivers the events of the clips that have played their length.
		public static void Tick()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				Pending p = pending[i];
				if (Time.time < p.due) continue;
				pending.RemoveAt(i--);
				if (p.target == null) continue;
				foreach (AnimationEvent e in p.clip.events)
				{
					if (p.target == null) break;
					if (e.stringParameter != null) p.target.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
					else p.target.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
