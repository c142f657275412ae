// Stand-in for the vendor build system's SubplatformFileForPackagingFast: a file a build step adds
// to the package of a subplatform.
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util.Storage;

namespace JetBrains.Application.BuildScript.Compile
{
  public sealed class SubplatformFileForPackagingFast
  {
    public SubplatformFileForPackagingFast(ImmutableFileItem file, SubplatformName subplatformName) : this(subplatformName, file, PackageFileRole.Generic)
    {
    }

    public SubplatformFileForPackagingFast(SubplatformName subplatformName, ImmutableFileItem file) : this(subplatformName, file, PackageFileRole.Generic)
    {
    }

    public SubplatformFileForPackagingFast(SubplatformName subplatformName, ImmutableFileItem file, PackageFileRole role)
    {
      SubplatformName = subplatformName;
      File = file;
      Role = role;
    }

    public SubplatformName SubplatformName { get; }
    public ImmutableFileItem File { get; }
    public PackageFileRole Role { get; }
  }
}
