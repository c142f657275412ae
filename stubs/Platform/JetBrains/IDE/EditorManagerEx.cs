// Stand-in for the vendor platform's helpers of the editor manager: opens a project file and, on the
// main thread, does something with its editor.
using System;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.IDE
{
  public static class EditorManagerEx
  {
    public static void OpenProjectFile(this IEditorManager editorManager, IProjectFile projectFile, OpenFileOptions options, IThreading threading, Action<ITextControl> onOpened) =>
      ((IShellLocks)threading).ExecuteOrQueue(Lifetime.Eternal, "OpenProjectFile", () =>
      {
        var textControl = editorManager.OpenProjectFile(projectFile, options);
        if (textControl != null) onOpened(textControl);
      });
  }
}
