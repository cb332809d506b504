// Stand-in for Unity's Graphic: keeps color and material; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Material currentMaterial;

		public Color color { get; set; } = Color.white;

		public Material material
		{
			get
			{
				return currentMaterial ?? (currentMaterial = new Material());
			}
			set
			{
				currentMaterial = value;
			}
		}
	}
}
