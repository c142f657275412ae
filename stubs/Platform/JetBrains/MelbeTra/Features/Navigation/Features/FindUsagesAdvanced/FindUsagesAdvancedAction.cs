// Stand-in for the vendor platform's action of the advanced search of usages (the IDE's action; a host here).
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced
{
  public class FindUsagesAdvancedAction
  {
  }
}
