// Stand-in for the vendor platform's CSharpReformatCodeCleanupModule: the code cleanup's option of C#'s reformatting.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Psi.CSharp.CodeCleanup
{
  public static class CSharpReformatCodeCleanupModule
  {
    public static readonly CodeCleanupOptionDescriptor<bool> REFORMAT_CODE_DESCRIPTOR = new CodeCleanupOptionDescriptor<bool>("CSReformatCode");
  }
}
