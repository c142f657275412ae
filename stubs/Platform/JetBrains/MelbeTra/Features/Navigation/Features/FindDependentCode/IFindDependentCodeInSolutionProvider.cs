// Stand-in for the vendor platform's IFindDependentCodeInSolutionProvider: a search of the code that
// depends on the selected references, over the whole solution.
namespace JetBrains.MelbeTra.Features.Navigation.Features.FindDependentCode
{
  public interface IFindDependentCodeInSolutionProvider
  {
  }
}
