// Stand-in for the vendor build system's Subplatform: a named group of assemblies.
using System.Collections.Generic;
using System.Reflection;

namespace JetBrains.Application.BuildScript.Solution
{
  public class Subplatform
  {
    public Subplatform(SubplatformName name, IReadOnlyList<Assembly> assemblies)
    {
      Name = name;
      Assemblies = assemblies;
    }

    public SubplatformName Name { get; }
    public IReadOnlyList<Assembly> Assemblies { get; }

    public override string ToString() => Name.ToString();
  }
}
