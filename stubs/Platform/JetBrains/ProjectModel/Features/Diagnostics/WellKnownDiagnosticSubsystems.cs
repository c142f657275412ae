// Stand-in for the vendor platform's names of the subsystems that diagnostics are grouped under.
namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public static class WellKnownDiagnosticSubsystems
  {
    public const string Security = "Security";
  }
}
