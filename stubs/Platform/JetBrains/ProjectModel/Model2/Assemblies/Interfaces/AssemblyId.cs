// Stand-in for the vendor platform's AssemblyId: an assembly's identity in the assembly model, its
// name and module version id.
using System;
using JetBrains.Metadata.Utils;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public sealed record AssemblyId(AssemblyNameInfo Name, Guid Mvid);
}
