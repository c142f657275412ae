// Stand-in for the vendor build system's SubplatformThirdPartyLicenseInfo: the files of a
// subplatform and the licence they are under, for the product's list of licences.
using System.Collections.Generic;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Application
{
  public sealed class SubplatformThirdPartyLicenseInfo
  {
    public SubplatformThirdPartyLicenseInfo(SubplatformName subplatform, LibraryLicenseEntry license, IReadOnlyList<RelativePath> files)
    {
      Subplatform = subplatform;
      License = license;
      Files = files;
    }

    public SubplatformName Subplatform { get; }
    public LibraryLicenseEntry License { get; }
    public IReadOnlyList<RelativePath> Files { get; }
  }
}
