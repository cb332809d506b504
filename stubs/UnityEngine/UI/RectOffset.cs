// Stand-in for Unity's RectOffset (layout padding).
namespace UnityEngine
{
	public class RectOffset
	{
		public int top { get; set; }
		public int bottom { get; set; }

		public int vertical
		{
			get
			{
				return top + bottom;
			}
		}
	}
}
