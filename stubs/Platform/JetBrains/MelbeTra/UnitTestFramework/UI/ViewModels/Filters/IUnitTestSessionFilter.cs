// Stand-in for the vendor platform's IUnitTestSessionFilter: which tests a session's tree shows, and what its matching depends on.
using System.Collections.Generic;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public interface IUnitTestSessionFilter
  {
    bool Matches(IUnitTestElement element);
    IEnumerable<IDependencyDefinition> Dependencies { get; }
  }
}
