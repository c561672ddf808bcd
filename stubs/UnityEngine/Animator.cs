// Stand-in for UnityEngine.Animator: switched on and off by the game; no animation data.
namespace UnityEngine
{
	public class Animator : Behaviour { }
}
