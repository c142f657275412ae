/*
 * Provides text control IDs as a solution component by calling GetTextControlId on the given text
 * control. It holds no state.
 */
using JetBrains.Platform.RdFramework.Base;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.TextControlsManagement;

namespace JetBrains.Rider.Backend.Features.TextControls
{
  [SolutionComponent]
  public class RiderTextControlIdHost : ITextControlIdHost
  {
    public TextControlId GetTextControlId(ITextControl textControl)
    {
      return textControl.GetTextControlId();
    }
  }
}
