// Replacement for the GDPR consent module's Settings: whether the player has answered (kept in PlayerPrefs) and whether the EU rules apply (always).
using UnityEngine;

namespace GFM.GDPR
{
	public static class Settings
	{
		internal const string ConsentKey = "GDPR_Consent";

		public static bool ConsentIsSelect
		{
			get { return PlayerPrefs.HasKey(ConsentKey); }
		}

		public static bool InEU
		{
			get { return true; }
		}
	}
}
