// Stand-in for Unity's CanvasGroup: interactable and blocksRaycasts gate the host's taps and the Selectables below it.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }

		internal static bool Allows(GameObject go, bool interaction)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!(interaction ? group.interactable : group.blocksRaycasts))
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						return true;
					}
				}
			}
			return true;
		}
	}
}
