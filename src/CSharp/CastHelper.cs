namespace Survival.Interface.Game.Sales
{
    // Downcasting of sales and their parameters: true when the object is of the asked type
    public static class CastHelper
    {
        public static bool Cast<T>(object source, out T result) where T : class
        {
            result = source as T;
            return result != null;
        }
    }
}
