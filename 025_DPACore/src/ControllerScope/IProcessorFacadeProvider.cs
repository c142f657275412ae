using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.ControllerScope;

/// <summary>
/// Provides access to the processor facade for external data source operations.
/// </summary>
[DerivedComponentsInstantiationRequirement(InstantiationRequirement.StaticResolve)]
public interface IProcessorFacadeProvider
{
  /// <summary>
  /// Gets the processor facade property that can be used to attach external data sources.
  /// </summary>
  IReadonlyProperty<IProcessorFacade> ProcessorFacade { get; }
}
