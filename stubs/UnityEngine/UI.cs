// Stand-in for the game engine's UI module (UnityEngine.UI): Graphic, Text, Image, Button.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		[SerializeField] Color col = Color.white;
		public Color color { get => col; set => col = value; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string txt = "";
		public string text { get => txt; set => txt = value; }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite spr;
		public Sprite sprite { get => spr; set => spr = value; }
	}

	public class Selectable : Behaviour { }

	public class Button : Selectable { }
}
