// Stand-in for the vendor platform's IUnitTestElement: a test, or a group of tests such as a class, that the unit-test runner found in a project.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public interface IUnitTestElement
  {
    Int32<IUnitTestElement> Id { get; }
    UnitTestElementNaturalId NaturalId { get; }
    string ShortName { get; }
    /// <summary>The name it is shown by: its short name.</summary>
    string Name => ShortName;
    UnitTestElementKind Kind { get; }
    IUnitTestElement Parent { get; }
    IReadOnlyCollection<IUnitTestElement> Children { get; }
    IUnitTestProvider Provider { get; }
    IProject Project { get; }
    TargetFrameworkId TargetFrameworkId { get; }
  }
}
