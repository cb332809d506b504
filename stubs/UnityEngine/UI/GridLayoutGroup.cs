// Stand-in for Unity's GridLayoutGroup: keeps the cell size, column count and padding; children are not moved.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GridLayoutGroup : UIBehaviour
	{
		int columns = 2;

		public RectOffset padding { get; set; } = new RectOffset();
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

		public int constraintCount
		{
			get
			{
				return columns;
			}
			set
			{
				columns = Mathf.Max(1, value);
			}
		}
	}
}
