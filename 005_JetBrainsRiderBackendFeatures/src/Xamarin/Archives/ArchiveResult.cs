/*
 * Outcome of an archive attempt: either Success or the step that failed.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
  public enum ArchiveResult
  {
    Success,

    BuildFailed,
    
    BuildAndArchiveFailed,
    
    SignFailed,
    
    AuthorizeForArchiveDirectoryFailed
  }
}
