// Stand-in for the vendor platform's FindUsagesAdvancedProvider: the context search of the advanced find-usages (the code model's search is a host here).
namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced
{
  public class FindUsagesAdvancedProvider
  {
  }
}
