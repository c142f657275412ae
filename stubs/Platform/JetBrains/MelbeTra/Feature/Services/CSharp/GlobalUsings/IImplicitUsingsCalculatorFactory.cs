// Stand-in for the vendor platform's IImplicitUsingsCalculatorFactory: makes the implicit usings' calculator of a project.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings
{
  public interface IImplicitUsingsCalculatorFactory
  {
    ImplicitUsingsCalculator Create(IProject project);
  }
}
