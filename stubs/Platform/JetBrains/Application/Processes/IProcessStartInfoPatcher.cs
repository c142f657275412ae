// Stand-in for the vendor platform's IProcessStartInfoPatcher: prepares the start of a program of the
// product for the runtime it is to run on.
namespace JetBrains.Application.Processes
{
  public interface IProcessStartInfoPatcher
  {
    JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request);
  }
}
