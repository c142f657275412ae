// Stand-in for the vendor platform's LookupWindowManager: the IDE shows the completion lists itself (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Lookup
{
  [SolutionComponent]
  public class LookupWindowManager : ILookupWindowManager
  {
  }
}
