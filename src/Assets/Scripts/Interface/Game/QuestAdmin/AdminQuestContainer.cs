using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Obritra
{
	// One page of the quest admin: a row per quest with its completed toggle
	public class AdminQuestContainer : MonoBehaviour
	{
		private const int PageSize = 29;

		public void UpdateQuest(PanelAdminQuestPrefab prefab, List<Obritra> obritras, int page)
		{
			var completed = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot];
			for (int i = page * PageSize; i < obritras.Count && i < (page + 1) * PageSize; i++)
			{
				var row = Instantiate(prefab, transform);
				row.Obritra = obritras[i];
				row.Name.Value = obritras[i].Name;
				row.Complete.Value = completed.Contains(obritras[i], new ObritraNameComparer());
			}
		}
	}
}
