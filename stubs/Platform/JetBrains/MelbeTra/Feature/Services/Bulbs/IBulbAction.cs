// Stand-in for the vendor platform's IBulbAction: an item of the actions at the caret: its text and
// what it does in the editor.
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Bulbs
{
  public interface IBulbAction
  {
    string Text { get; }
    void Execute(ISolution solution, ITextControl textControl);
  }
}
