// Stand-in for the vendor platform's ReformatInactiveBranches: the code cleanup's option of C#'s inactive preprocessor branches.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup
{
  public static class ReformatInactiveBranches
  {
    public static readonly CodeCleanupOptionDescriptor<bool> REFORMAT_INACTIVE_BRANCHES_DESCRIPTOR = new CodeCleanupOptionDescriptor<bool>("CSReformatInactiveBranches");
  }
}
