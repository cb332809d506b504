/*
 * Adds an extension that tries to downcast an Action to T, returning false and null when that
 * fails.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
    // Help class for casting action as downcasting
    public static class ActionCastHelper
    {
        public static bool Cast<T>(this Action curAction, out T action) where T: Action
        {
            action = curAction as T;
            if ( action != null)
                return true;
            return false;
        }

    }
}
