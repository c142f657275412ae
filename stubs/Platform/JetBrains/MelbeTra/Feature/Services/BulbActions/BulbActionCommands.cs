// Stand-in for the vendor platform's BulbActionCommands: runs an editor's command under its name.
using JetBrains.MelbeTra.Feature.Services.Comment;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.BulbActions
{
  public static class BulbActionCommands
  {
    public static void RunAndForget(TextControlCommand command, ISolution solution, ITextControl textControl, string name) =>
      command.RunAndForget(solution, textControl, name);
  }
}
