// Stand-in for the vendor platform's IGeneratorWorkflow: a generate action's steps (whether it can run,
// its input and options, and the generation itself).
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public interface IGeneratorWorkflow
  {
    IGeneratorContext Context { get; }
    bool CheckIsEnabled();
    void PopulateInputItems();
    void BuildOptions();
    void Generate(string title, IProgressIndicator progress);
  }
}
