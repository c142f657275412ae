// Stand-in for the vendor platform's IUsageInspectionsSuppressor: a component that tells the usage
// inspections (not here: the editor's code analysis is the IDE's) that an element is used implicitly.
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.UsageChecking
{
  public interface IUsageInspectionsSuppressor
  {
    bool SuppressUsageInspectionsOnElement(IDeclaredElement element, out ImplicitUseKindFlags flags);
  }
}
