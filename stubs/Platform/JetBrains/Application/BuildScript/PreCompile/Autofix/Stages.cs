// Stand-in for the vendor build system's Stages: the names that the build gives the files it
// generates into the working copy.

namespace JetBrains.Application.BuildScript.PreCompile.Autofix
{
  public static class Stages
  {
    /// <summary>The extension before the file's own that marks a generated file, as in "x.Generated.xml".</summary>
    public const string SubextensionOfGeneratedFiles = "Generated";
  }
}
