// Stand-in for the vendor platform's RunningDocuments: the documents that editors show (a host:
// the editors are the IDE's here).
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers
{
  [SolutionComponent]
  public class RunningDocuments
  {
  }
}
