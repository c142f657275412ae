// Stand-in for the vendor platform's command of an editor: an action that runs on an editor as one undoable command.
using System;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Comment
{
  public class TextControlCommand
  {
    private readonly Action<ITextControl> myAction;

    public TextControlCommand(Action<ITextControl> action) { myAction = action; }

    public void RunAndForget(ISolution solution, ITextControl textControl, string name) => myAction(textControl);
  }
}
