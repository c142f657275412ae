// Stand-in for the vendor platform's IAssemblyCookie: a reference that keeps an assembly in the
// model until it is disposed.
using System;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public interface IAssemblyCookie : IDisposable
  {
    IAssembly Assembly { get; }
  }
}
