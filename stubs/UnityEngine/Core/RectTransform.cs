// Stand-in for Unity's RectTransform: anchors and size kept as state; anchoredPosition is the local x/y position, the pivot is the centre.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal RectTransform()
		{
			anchorMin = new Vector2(0.5f, 0.5f);
			anchorMax = new Vector2(0.5f, 0.5f);
		}

		public Vector2 sizeDelta { get; set; }

		public Vector2 anchorMin { get; set; }

		public Vector2 anchorMax { get; set; }

		/// <summary>
		/// This is the local x/y here, where Unity measures it from the anchors' reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				if (parentTransform is RectTransform p)
				{
					Vector2 ps = p.rect.size;
					size += new Vector2((anchorMax.x - anchorMin.x) * ps.x, (anchorMax.y - anchorMin.y) * ps.y);
				}
				return new Rect(-0.5f * size.x, -0.5f * size.y, size.x, size.y);
			}
		}

		internal void CopyRect(RectTransform from)
		{
			anchorMin = from.anchorMin;
			anchorMax = from.anchorMax;
			sizeDelta = from.sizeDelta;
		}
	}
}
