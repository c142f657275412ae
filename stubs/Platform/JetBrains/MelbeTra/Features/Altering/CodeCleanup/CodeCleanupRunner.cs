// Stand-in for the vendor platform's CodeCleanupRunner: runs a profile's steps on the collected files. The steps
// (reformatting, imports, member order) are the code model's, which is not here: no file is changed.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public static class CodeCleanupRunner
  {
    public static void CleanupFiles(CodeCleanupFilesCollector collector, CodeCleanupProfile profile, bool forceRunWholeFilesModules)
    {
    }
  }
}
