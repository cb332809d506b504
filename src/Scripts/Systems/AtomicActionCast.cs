/*
 * Adds a Cast extension that tries to downcast an AtomicAction to T; a null or mismatched action
 * yields false and null.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
    // Help class for casting action as downcasting
    public static class AtomicActionCastHelper
    {
        public static bool Cast<T>(this AtomicAction curAction, out T action) where T: AtomicAction
        {
            action = curAction as T;
            if ( action != null)
                return true;
            return false;
        }

    }
}
