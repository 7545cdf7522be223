// Stand-in for the Unity engine: UnityEngine.EventSystems (imported by scripts, none of its members used)
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
