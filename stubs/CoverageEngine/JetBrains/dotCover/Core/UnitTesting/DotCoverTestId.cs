// Stand-in for the coverage core's DotCoverTestId: the identity the coverage engine keys a test's
// coverage by (the test's name, its project, target framework and test framework).
using System;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.dotCover.Core.UnitTesting
{
  public sealed class DotCoverTestId : IEquatable<DotCoverTestId>
  {
    public DotCoverTestId(string testId, string projectId, TargetFrameworkId targetFrameworkId, string providerId)
    {
      TestId = testId;
      ProjectId = projectId;
      TargetFrameworkId = targetFrameworkId;
      ProviderId = providerId;
    }

    public string TestId { get; }
    public string ProjectId { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public string ProviderId { get; }

    public bool Equals(DotCoverTestId other) =>
      other != null && TestId == other.TestId && ProjectId == other.ProjectId && Equals(TargetFrameworkId, other.TargetFrameworkId) && ProviderId == other.ProviderId;

    public override bool Equals(object obj) => Equals(obj as DotCoverTestId);
    public override int GetHashCode() => HashCode.Combine(TestId, ProjectId, TargetFrameworkId, ProviderId);
    public override string ToString() => $"{ProviderId}::{ProjectId}::{TargetFrameworkId}::{TestId}";
  }
}
