// Stand-in for the vendor platform's element store and repository: the elements of each project in memory (its persistence is not here).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence
{
  [SolutionComponent]
  public class UnitTestElementStore : IUnitTestElementStore, IUnitTestElementRepository
  {
    private readonly object myLock = new object();
    private readonly Dictionary<IProject, List<IUnitTestElement>> myByProject = new Dictionary<IProject, List<IUnitTestElement>>();
    private readonly Dictionary<Int32<IUnitTestElement>, IUnitTestElement> myById = new Dictionary<Int32<IUnitTestElement>, IUnitTestElement>();

    public ISignal<Unit> Changed { get; } = new Signal<Unit>();

    public int Count { get { lock (myLock) return myById.Count; } }

    public void Replace(IProject project, IEnumerable<IUnitTestElement> elements)
    {
      lock (myLock)
      {
        if (myByProject.TryGetValue(project, out var old))
          foreach (var element in old) myById.Remove(element.Id);
        var list = elements.ToList();
        myByProject[project] = list;
        foreach (var element in list) myById[element.Id] = element;
      }
      Changed.Fire(Unit.Instance);
    }

    public IEnumerable<IUnitTestElement> Query(IUnitTestElementCriterion criterion)
    {
      lock (myLock) return myById.Values.Where(criterion.Matches).OrderBy(e => e.Id).ToList();
    }

    public IUnitTestElement GetBy(Int32<IUnitTestElement> id)
    {
      lock (myLock) return myById.TryGetValue(id, out var element) ? element : null;
    }
  }
}
