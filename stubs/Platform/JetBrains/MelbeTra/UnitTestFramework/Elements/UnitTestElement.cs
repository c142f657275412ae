// Stand-in for the vendor platform's elements of the test frameworks: a test or a group of tests, under its parent.
using System.Collections.Generic;
using System.Threading;
using JetBrains.ProjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public class UnitTestElement : IUnitTestElement
  {
    private static int ourLastId;
    private readonly List<IUnitTestElement> myChildren = new List<IUnitTestElement>();

    public UnitTestElement(IUnitTestProvider provider, IProject project, TargetFrameworkId targetFrameworkId, string testId,
      string shortName, UnitTestElementKind kind, UnitTestElement parent)
    {
      Id = new Int32<IUnitTestElement>(Interlocked.Increment(ref ourLastId));
      Provider = provider;
      Project = project;
      TargetFrameworkId = targetFrameworkId;
      NaturalId = new UnitTestElementNaturalId(provider.ID, project.ProjectFileLocation.FullPath, testId, targetFrameworkId);
      ShortName = shortName;
      Kind = kind;
      Parent = parent;
      parent?.myChildren.Add(this);
    }

    public Int32<IUnitTestElement> Id { get; }
    public UnitTestElementNaturalId NaturalId { get; }
    public string ShortName { get; }
    public UnitTestElementKind Kind { get; }
    public IUnitTestElement Parent { get; }
    public IReadOnlyCollection<IUnitTestElement> Children => myChildren;
    public IUnitTestProvider Provider { get; }
    public IProject Project { get; }
    public TargetFrameworkId TargetFrameworkId { get; }

    /// <summary>The namespace of a class, for its presentation.</summary>
    public string Namespace { get; set; }

    public override string ToString() => NaturalId.TestId;
  }
}
