// Stand-in for the vendor platform's StructuralNavigationUsagesCollector: the usage statistics of
// structural navigation (nothing is sent anywhere).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.StructuralNavigation
{
  [ShellComponent]
  public class StructuralNavigationUsagesCollector
  {
  }
}
