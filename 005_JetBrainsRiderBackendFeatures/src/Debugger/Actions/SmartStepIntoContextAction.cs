/*
 * Offers a smart step-into bulb item only while a debug session has a current top frame and the
 * caret is on the same line as that frame. IsAvailable reads the session state from the solution's
 * RiderDebuggerContextActionsHost and compares line numbers in the editor document. Execute hands
 * the request back to the same host.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Platform.RdFramework;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
  public abstract class SmartStepIntoContextAction : IContextAction
  {
    private readonly IContextActionDataProvider myProvider;
    private readonly RiderDebuggerContextActionsHost myContextActionsHost;


    public SmartStepIntoContextAction(IContextActionDataProvider provider)
    {
      myProvider = provider;
      // The host is looked up once per action instance and is shared by IsAvailable and Execute.
      myContextActionsHost = provider.Solution.GetComponent<RiderDebuggerContextActionsHost>();
    }


    public IEnumerable<IntentionAction> CreateBulbItems() =>
      new List<IntentionAction>
      {
        this.ToContextActionIntention(DebuggerContextActions.AdditionalActionsAnchor,
          DebuggerThemedIcons.SmartStepInto.Id)
      };


    public bool IsAvailable(IUserDataHolder cache)
    {
      var debugSessionInfo = myContextActionsHost.GetDebugSessionInfo();
      if (debugSessionInfo == null)
        return false;

      var sourcePosition = debugSessionInfo.CurrentTopFramePosition;
      if (sourcePosition == null)
        return false;

      var document = myProvider.Document;
      // Sandbox documents never offer the action.
      if (document.IsSandbox())
        return false;

      var debuggerOffset = sourcePosition.Offset;
      // Offsets at or past the end of the text are rejected before GetCoordsByOffset maps them to
      // a line, so an empty document always yields false.
      if (debuggerOffset >= document.GetTextLength())
        return false;
      var debugLine = document.GetCoordsByOffset(debuggerOffset).Line;

      var cursorOffset = myProvider.DocumentSelection.StartOffset.Offset;
      // The caret is taken from the start of the selection, which is checked against the text
      // length in the same way.
      if (cursorOffset >= document.GetTextLength())
        return false;
      var cursorLine = document.GetCoordsByOffset(cursorOffset).Line;

      return debugLine == cursorLine;
    }


    public string Text => Strings.SmartStepInto_Text;


    /// <summary>
    /// Both arguments are unused, and the step is requested through the host alone.
    /// </summary>
    public void Execute(ISolution solution, ITextControl textControl) => myContextActionsHost.SmartStepInto();
  }
}
