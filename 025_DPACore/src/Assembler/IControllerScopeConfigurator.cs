using JetBrains.Application.Parts;
using JetBrains.Lifetimes;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.Assembler
{
  /// <summary>
  /// Configures ControllerScope-specific components and factories for profiling scenarios.
  /// </summary>
  [DerivedComponentsInstantiationRequirement(InstantiationRequirement.StaticResolve)]
  public interface IControllerScopeConfigurator
  {
    /// <summary>
    /// Configures profiler components and services within the specified controller scope.
    /// </summary>
    /// <param name="scope">The controller scope to configure with profiling components</param>
    /// <param name="lifetime">The lifetime to which subscriptions will be bound.</param>
    void SetupControllerScope(ControllerScope scope, Lifetime lifetime);
  }
}
