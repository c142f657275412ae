// Stand-in for the vendor platform's CodeCleanupService: the built-in profiles of the code cleanup.
namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public class CodeCleanupService
  {
    public enum DefaultProfileType
    {
      REFORMAT
    }
  }
}
