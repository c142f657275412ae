// Stand-in for the vendor platform's IUnitTestElementStore: keeps the elements that the explorations of the projects found.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence
{
  public interface IUnitTestElementStore
  {
    int Count { get; }

    /// <summary>The elements of a project, in place of those it had.</summary>
    void Replace(IProject project, IEnumerable<IUnitTestElement> elements);

    /// <summary>Fires when the elements change.</summary>
    ISignal<Unit> Changed { get; }
  }
}
