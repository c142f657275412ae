// Stand-in for the vendor build system's SubplatformOnPackage: a subplatform whose assemblies the
// build takes from a package of the application (not built from the sources).
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Application.BuildScript.Application;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class SubplatformOnPackage : Subplatform
  {
    public SubplatformOnPackage(SubplatformName name, IReadOnlyList<Assembly> assemblies, ApplicationPackage applicationPackage) : base(name, assemblies) =>
      ApplicationPackage = applicationPackage;

    public ApplicationPackage ApplicationPackage { get; }
  }
}
