// Stand-in for the vendor platform's AssemblyInfoDatabase: the shell's cache of the assemblies'
// metadata, which nothing here reads.
using JetBrains.Application;

namespace JetBrains.Application.Infra
{
  [ShellComponent]
  public class AssemblyInfoDatabase : IAssemblyInfoDatabase
  {
  }
}
