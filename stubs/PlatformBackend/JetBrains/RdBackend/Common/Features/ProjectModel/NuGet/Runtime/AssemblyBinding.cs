// Stand-in for the vendor backend's AssemblyBinding: one binding redirect of a project's
// configuration file (an assembly of one identity redirected from a range of versions to another).
namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.Runtime
{
  public sealed class AssemblyBinding
  {
    public AssemblyBinding(string name, string publicKeyToken, string oldVersion, string newVersion)
    {
      Name = name;
      PublicKeyToken = publicKeyToken;
      OldVersion = oldVersion;
      NewVersion = newVersion;
    }

    public string Name { get; }
    public string PublicKeyToken { get; }
    public string OldVersion { get; }
    public string NewVersion { get; }

    public override string ToString() => $"{Name} ({PublicKeyToken}): {OldVersion} -> {NewVersion}";
  }
}
