// Stand-in for the analyzer worker's protocol model RoslynModel: its completion, while the worker serves one.
using JetBrains.Collections.Viewable;

namespace JetBrains.Roslyn.Host.Models
{
  public class RoslynModel
  {
    public IViewableProperty<RoslynCodeCompletionModel> RoslynCodeCompletion { get; } = new ViewableProperty<RoslynCodeCompletionModel>();
  }
}
