// Stand-in for the vendor build system's SubplatformComponentForPackagingFast: a component (a file
// with its role in the product) that a build step adds to the package of a subplatform.
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util.Storage;

namespace JetBrains.Application.BuildScript.Compile
{
  public sealed class SubplatformComponentForPackagingFast
  {
    public SubplatformComponentForPackagingFast(SubplatformName subplatformName, ImmutableFileItem file)
    {
      SubplatformName = subplatformName;
      File = file;
    }

    public SubplatformName SubplatformName { get; }
    public ImmutableFileItem File { get; }
  }
}
