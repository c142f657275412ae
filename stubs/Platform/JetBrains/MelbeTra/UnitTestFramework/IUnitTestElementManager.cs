// Stand-in for the vendor platform's IUnitTestElementManager: the solution's test elements by their
// persistent ids.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IUnitTestElementManager
  {
    IEnumerable<IUnitTestElement> GetElementsByPersistentIds(IEnumerable<UnitTestElementPersistentId> ids);
  }
}
