// Stand-in for the vendor build system's LibraryLicenseEntry: the licence that files of a product
// are under.
using JetBrains.Application.BuildScript.Solution;

namespace JetBrains.Application.BuildScript.Application
{
  public sealed class LibraryLicenseEntry
  {
    private LibraryLicenseEntry(string name) => Name = name;

    public string Name { get; }

    /// <summary>The licence of the vendor's own package of the subplatform.</summary>
    public static LibraryLicenseEntry CreateJetBrainsPackageLicense(SubplatformName subplatform) => new LibraryLicenseEntry("Package license of " + subplatform);

    public override string ToString() => Name;
  }
}
