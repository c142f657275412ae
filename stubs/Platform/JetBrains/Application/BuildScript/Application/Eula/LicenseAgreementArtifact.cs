// Stand-in for the vendor build system's LicenseAgreementArtifact: a licence agreement that the
// product ships: its text and where it goes in the package. A product's agreement derives from it
// and loads its text from the product home of the subplatform that holds its class.
using System;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.Application.BuildScript.Application.Eula
{
  public abstract class LicenseAgreementArtifact
  {
    /// <summary>The folder of the package that holds the licences.</summary>
    public static readonly RelativePath LicenseRootPath = RelativePath.Parse("license");

    public string Content { get; set; }
    public RelativePath TargetPath { get; set; }

    /// <summary>
    /// The agreement that the factory makes from the product home and the subplatform that holds the
    /// agreement's class, with the file that packages its text in that subplatform; none where no
    /// subplatform built from the sources holds the class or there is no product home.
    /// </summary>
    protected static Tuple<T, SubplatformComponentForPackagingFast[]> Load<T>(AllAssembliesOnEverything allass, Optional<ProductHomeDirArtifact> homedir,
      Func<FileSystemPath, Subplatform, T> create) where T : LicenseAgreementArtifact
    {
      if (homedir.CanBeNull == null || allass.FindSubplatformByClass<T>() is not SubplatformOnSources subplatform)
        return Tuple.Create<T, SubplatformComponentForPackagingFast[]>(null, Array.Empty<SubplatformComponentForPackagingFast>());
      var agreement = create(homedir.CanBeNull.ProductHomeDir, subplatform);
      var file = new ImmutableFileItem(agreement.TargetPath, System.Text.Encoding.UTF8.GetBytes(agreement.Content));
      return Tuple.Create(agreement, new[] { new SubplatformComponentForPackagingFast(subplatform.Name, file) });
    }
  }
}
