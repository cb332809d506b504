// Replacement for Zenject's [Inject]: marks the methods and fields SceneContext.Run fills.
using System;

namespace Zenject
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
	public class InjectAttribute : Attribute
	{
	}
}
