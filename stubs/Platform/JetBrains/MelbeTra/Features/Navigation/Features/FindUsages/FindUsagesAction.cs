// Stand-in for the vendor platform's action of the search of usages (the IDE's action; a host here).
namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsages
{
  public class FindUsagesAction
  {
  }
}
