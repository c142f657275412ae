// Stand-in for the vendor platform's UnitTestElementNaturalId: what names a test across explorations (its test framework, project and full name).

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public sealed class UnitTestElementNaturalId
  {
    public UnitTestElementNaturalId(string providerId, string projectId, string testId, JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId = null)
    {
      TargetFrameworkId = targetFrameworkId;
      ProviderId = providerId;
      ProjectId = projectId;
      TestId = testId;
    }

    public string ProviderId { get; }
    public string ProjectId { get; }
    public string TestId { get; }

    /// <summary>The target framework of the project's build that the test is in, if the project has several.</summary>
    public JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId { get; }

    public override bool Equals(object obj) => obj is UnitTestElementNaturalId other && ProviderId == other.ProviderId && ProjectId == other.ProjectId && TestId == other.TestId;
    public override int GetHashCode() => (ProviderId, ProjectId, TestId).GetHashCode();
    public override string ToString() => $"{ProviderId}::{ProjectId}::{TestId}";
  }
}
