// Stand-in for the vendor platform's OptimizeUsings: the code cleanup's options of C#'s using directives.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup
{
  public static class OptimizeUsings
  {
    public static readonly CodeCleanupOptionDescriptor<bool> OptimizeUsingsDescriptor = new CodeCleanupOptionDescriptor<bool>("CSOptimizeUsings");
    public static readonly CodeCleanupOptionDescriptor<bool> EmbraceUsingsInRegionDescriptor = new CodeCleanupOptionDescriptor<bool>("CSEmbraceInRegion");
    public static readonly CodeCleanupOptionDescriptor<string> RegionNameDescriptor = new CodeCleanupOptionDescriptor<string>("CSRegionName");
    public static readonly CodeCleanupOptionDescriptor<bool> SHORTEN_REFERENCE_STYLE_DESCRIPTOR = new CodeCleanupOptionDescriptor<bool>("CSShortenReferences");
  }
}
