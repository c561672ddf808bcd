// Stand-in for UnityEngine.UI: the graphics the game sets (Text, RawImage); nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour { }

	public class Text : Graphic
	{
		public string text { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
