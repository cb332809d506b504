/*
 * Static scene access to the quest menu button, set in Awake.
 */
using UnityEngine;

namespace Survival.Obritra
{
	public class SceneQuest : MonoBehaviour
	{
		public static SceneQuest Instance;
		public MenuQuestContainer MenuQuest;

		private void Awake()
		{
			Instance = this;
		}
	}
}
