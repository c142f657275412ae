// Stand-in for the vendor platform's providers of the test frameworks (xUnit, NUnit, MSTest and
// others) that run on the VSTest platform: a project is a test project of theirs when it references
// the test platform's SDK package, as `dotnet test` requires.
using System;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  [SolutionComponent]
  public class VsTestUnitTestProvider : IDotNetArtifactBasedUnitTestProvider
  {
    public const string TestSdkPackage = "Microsoft.NET.Test.Sdk";

    public string ID => "VSTest";
    public string Name => "VSTest";

    public bool IsSupported(IProject project, TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId != null && project is ProjectImpl impl
      && impl.PackageReferences.Contains(TestSdkPackage, StringComparer.OrdinalIgnoreCase);
  }
}
