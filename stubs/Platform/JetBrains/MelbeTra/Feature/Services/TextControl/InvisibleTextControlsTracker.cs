// Stand-in for the vendor platform's InvisibleTextControlsTracker: the editors that are open but
// not on the screen.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.TextControl.TextControlsManagement;

namespace JetBrains.MelbeTra.Feature.Services.TextControl
{
  [SolutionComponent]
  public class InvisibleTextControlsTracker
  {
    private readonly ITextControlManager myTextControlManager;

    public InvisibleTextControlsTracker(ITextControlManager textControlManager) { myTextControlManager = textControlManager; }

    public IEnumerable<ITextControl> InvisibleTextControls => myTextControlManager.TextControls.Where(textControl => !textControl.Window.IsVisibleOnScreen.Value);
  }
}
