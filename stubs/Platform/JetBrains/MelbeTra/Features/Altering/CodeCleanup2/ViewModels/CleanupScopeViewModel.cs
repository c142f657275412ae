// Stand-in for the vendor platform's CleanupScopeViewModel: the scope that the code cleanup's dialog shows.
namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public class CleanupScopeViewModel
  {
  }
}
