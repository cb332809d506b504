// Stand-in for Unity's Image: keeps the sprite, fill amount and aspect flag.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		float fill = 1f;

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
