// Stand-in for the vendor platform's IShellProcessStartInfoPatcher: prepares the start of a
// program for the runtime it is to run on.
namespace JetBrains.Application.Processes
{
  public interface IShellProcessStartInfoPatcher
  {
    JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request);
  }
}
