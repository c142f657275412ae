// Stand-in for the vendor platform's NuGetLegacyReferenceSpecImpl: a NuGet package reference's id
// and version as the project file writes them.
namespace JetBrains.ProjectModel.Assemblies.Impl
{
  public sealed class NuGetLegacyReferenceSpecImpl : JetBrains.ProjectModel.Assemblies.Interfaces.INugetPackageName
  {
    public NuGetLegacyReferenceSpecImpl(string packageId, string version)
    {
      PackageId = packageId;
      Version = version;
    }

    public string PackageId { get; }
    public string Version { get; }
    public JetBrains.ProjectModel.Assemblies.Interfaces.NugetId Id => new JetBrains.ProjectModel.Assemblies.Interfaces.NugetId(PackageId);
    public override string ToString() => $"{PackageId} {Version}";
  }
}
