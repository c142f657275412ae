// Stand-in for the vendor platform's GenerateViewProvider: shows a generate action's dialog (the
// platform's generate actions hand their workflow to it).
using JetBrains.MelbeTra.Feature.Services.Generate;

namespace JetBrains.MelbeTra.Feature.Services.Generate.ViewProvider
{
  public abstract class GenerateViewProvider
  {
    public abstract void Execute(IGeneratorWorkflow workflow, IGenerateViewInfo info, System.Action<IGeneratorContext> configureContext);
  }
}
