// Stand-in for Unity's UI package (UnityEngine.UI): the Text and Image components, which keep
// what is shown on them.
namespace UnityEngine.UI
{
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
	}
}
