// Stand-in for the vendor platform's CrossgenOptions: what an ahead-of-time compilation of a folder
// is for: the platform and architecture, the version file of the folder, the processor's
// instruction set and how the assemblies are compiled.
using JetBrains.HabitatDetector;
using JetBrains.Util.Dotnet.Crossgen;

namespace JetBrains.Application.Crossgen
{
  public sealed class CrossgenOptions
  {
    public CrossgenOptions(JetPlatform platform, JetArchitecture architecture, string versionFile, InstructionSet instructionSet, CrossgenKind kind)
    {
      Platform = platform;
      Architecture = architecture;
      VersionFile = versionFile;
      InstructionSet = instructionSet;
      Kind = kind;
    }

    public JetPlatform Platform { get; }
    public JetArchitecture Architecture { get; }
    public string VersionFile { get; }
    public InstructionSet InstructionSet { get; }
    public CrossgenKind Kind { get; }
  }
}
