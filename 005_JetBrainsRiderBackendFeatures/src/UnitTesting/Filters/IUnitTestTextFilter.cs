/*
 * Contract for a unit-test text filter. It exposes a non-null search query property and a non-null
 * set of dependency definitions.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public interface IUnitTestTextFilter
  {
    [NotNull] IProperty<string> SearchQuery { get; }
    [NotNull] IEnumerable<IDependencyDefinition> Dependencies { get; }
  }
}
