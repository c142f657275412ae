// Stand-in for the vendor platform's AssemblyToNgenInstallArtifact: an assembly that the installer
// compiles to native code on the user's machine.
using JetBrains.Util;

namespace JetBrains.Application.Install.Ngen
{
  public sealed class AssemblyToNgenInstallArtifact
  {
    public AssemblyToNgenInstallArtifact(FileSystemPath assembly, bool isExecutable, NgenArtifactKind kind, string configuration)
    {
      Assembly = assembly;
      IsExecutable = isExecutable;
      Kind = kind;
      Configuration = configuration;
    }

    public FileSystemPath Assembly { get; }
    public bool IsExecutable { get; }
    public NgenArtifactKind Kind { get; }
    public string Configuration { get; }
  }
}
