// The dinosaurs' texts in the current language. Cleared with the news texts when the language changes;
// the panels read their dino texts through Localization each time, so no copy is held here to drop.
public static class DinoBase
{
    /// <summary>
    /// Holds no state, so any number of calls has no effect.
    /// </summary>
    public static void Clear()
    {
    }
}
