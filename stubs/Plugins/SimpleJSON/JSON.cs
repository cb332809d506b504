// Replacement for SimpleJSON's JSON.Parse: reads the text with System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument document = JsonDocument.Parse(text))
			{
				return new JSONNode(document.RootElement.Clone());
			}
		}
	}
}
