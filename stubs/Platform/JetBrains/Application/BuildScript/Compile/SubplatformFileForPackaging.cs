// Stand-in for the vendor build system's SubplatformFileForPackaging: a file of a subplatform's
// package.
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util.Storage;

namespace JetBrains.Application.BuildScript.Compile
{
  public sealed class SubplatformFileForPackaging
  {
    public SubplatformFileForPackaging(SubplatformName subplatformName, ImmutableFileItem file)
    {
      SubplatformName = subplatformName;
      File = file;
    }

    public SubplatformName SubplatformName { get; }
    public ImmutableFileItem File { get; }
  }
}
