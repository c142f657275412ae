// Stand-in for the vendor platform's code set provider, the solution's ICodeSetProvider.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  [SolutionComponent]
  public class CodeSetProvider : ICodeSetProvider
  {
  }
}
