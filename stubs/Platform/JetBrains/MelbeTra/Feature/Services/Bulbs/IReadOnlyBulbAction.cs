// Stand-in for the vendor platform's IReadOnlyBulbAction: an item of the actions at the caret that changes no code.
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Bulbs
{
  public interface IReadOnlyBulbAction
  {
    string Text { get; }
    bool IsReadOnly { get; }
    void Execute(ISolution solution, ITextControl textControl);
  }
}
