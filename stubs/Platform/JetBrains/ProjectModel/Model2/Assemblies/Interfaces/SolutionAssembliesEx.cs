// Stand-in for the vendor platform's look-up of a solution's assemblies: those that its assembly
// model holds.
using System.Collections.Generic;
using JetBrains.ProjectModel.Model2.Assemblies.Impl;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public static class SolutionAssembliesEx
  {
    public static IEnumerable<IAssembly> GetAllAssemblies(this ISolution solution) =>
      solution.GetComponent<AssemblyCollection>().Assemblies;
  }
}
