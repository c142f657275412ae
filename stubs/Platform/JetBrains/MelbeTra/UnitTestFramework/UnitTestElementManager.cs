// Stand-in for the vendor platform's UnitTestElementManager: finds the elements of the solution's
// element repository whose natural ids the persistent ids name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  [SolutionComponent]
  public class UnitTestElementManager : IUnitTestElementManager
  {
    private readonly IUnitTestElementRepository myRepository;

    public UnitTestElementManager(UnitTestElementStore repository) => myRepository = repository;

    public IEnumerable<IUnitTestElement> GetElementsByPersistentIds(IEnumerable<UnitTestElementPersistentId> ids)
    {
      var wanted = new HashSet<UnitTestElementPersistentId>(ids);
      return myRepository.Query(SolutionCriterion.Instance).Where(e => wanted.Contains(new UnitTestElementPersistentId(e.NaturalId))).ToList();
    }
  }
}
