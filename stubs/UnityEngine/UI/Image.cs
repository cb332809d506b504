// Stand-in for Unity's Image: keeps the sprite, type, fill amount and aspect flag.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Filled
		}

		float fill = 1f;

		public Type type { get; set; }

		public Sprite sprite { get; set; }
		public bool preserveAspect { get; set; }

		public float fillAmount
		{
			get
			{
				return fill;
			}
			set
			{
				fill = Mathf.Clamp01(value);
			}
		}
	}
}
