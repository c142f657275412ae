// Stand-in for the vendor build system's DepsJsonFile: the dependency file of one program.
namespace JetBrains.Application.BuildScript.DepsJson
{
  public sealed class DepsJsonFile
  {
    public DepsJsonFile(string programName) { ProgramName = programName; }
    public string ProgramName { get; }
    public string FileName => ProgramName + ".deps.json";
  }
}
