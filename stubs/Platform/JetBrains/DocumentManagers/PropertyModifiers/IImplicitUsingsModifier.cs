// Stand-in for the vendor platform's IImplicitUsingsModifier: writes whether a project uses implicit usings.
using JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.PropertyModifiers
{
  public interface IImplicitUsingsModifier
  {
    void Modify(ImplicitUsingsKind value, IProject project);
  }
}
