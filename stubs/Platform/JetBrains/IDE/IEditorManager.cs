// Stand-in for the vendor platform's IEditorManager: opens files of the solution in editors and
// finds the editors of a file.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.IDE
{
  public interface IEditorManager : JetBrains.IDE.Common.IEditorManager
  {
    IProperty<bool> IsFileOpenInProgress { get; }
    Task<ITextControl> OpenProjectFileAsync(IProjectFile projectFile, OpenFileOptions options);
    Task<ITextControl> OpenFileAsync(VirtualFileSystemPath fileName, OpenFileOptions options);
    ITextControl OpenProjectFile(IProjectFile projectFile, OpenFileOptions options);
    ITextControl OpenFile(VirtualFileSystemPath fileName, OpenFileOptions options);
    void CloseTextControl(ITextControl textControl, CloseTextControlSaveOptions mode);
    ITextControl TryGetTextControl(IProjectFile projectFile);
    IEnumerable<ITextControl> GetTextControls(IProjectFile projectFile);
    bool IsOpenedInTextControl(IProjectFile file);
  }
}
