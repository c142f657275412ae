// Stand-in for the vendor platform's IUnitTestTargetFrameworkFilter: which target frameworks a tree shows the tests of.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public interface IUnitTestTargetFrameworkFilter : IUnitTestSessionFilter
  {
    IProperty<ISet<TargetFrameworkId>> SelectedTargetFrameworkIds { get; }
  }
}
