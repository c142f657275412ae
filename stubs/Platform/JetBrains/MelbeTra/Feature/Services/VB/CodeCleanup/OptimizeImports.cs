// Stand-in for the vendor platform's OptimizeImports: the code cleanup's options of VB's imports.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup
{
  public static class OptimizeImports
  {
    public static readonly CodeCleanupOptionDescriptor<bool> OptimizeUsingsDescriptor = new CodeCleanupOptionDescriptor<bool>("VBOptimizeImports");
    public static readonly CodeCleanupOptionDescriptor<bool> ShortenReferencesDescriptor = new CodeCleanupOptionDescriptor<bool>("VBShortenReferences");
  }
}
