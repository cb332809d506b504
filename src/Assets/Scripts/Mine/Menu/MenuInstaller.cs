/*
 * A Zenject MonoInstaller for the menu whose InstallBindings adds no bindings.
 */
using UnityEngine;

namespace Survival.Menu
{
    public class MenuInstaller : Zenject.MonoInstaller<MenuInstaller>
    {
        public override void InstallBindings()
        {

        }
    }
}
