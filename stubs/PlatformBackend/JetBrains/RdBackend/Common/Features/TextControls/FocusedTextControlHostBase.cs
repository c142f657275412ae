// Stand-in for the vendor platform's FocusedTextControlHostBase: the editor that each client of the
// IDE has focused, from the IDE's model, given the focus of its backend editor.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public abstract class FocusedTextControlHostBase
  {
    private readonly TextControlHostBase myTextControlHost;
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;

    protected FocusedTextControlHostBase(TextControlHostBase textControlHost, TextControlManager textControlManager, Lifetime lifetime, ILogger logger)
    {
      myTextControlHost = textControlHost;
      myLifetime = lifetime;
      myLogger = logger;
    }

    protected void AdviseFocusEvents(IViewableMap<string, TextControlId> focusedTextControlsPerClient) =>
      focusedTextControlsPerClient.View(myLifetime, (focusLifetime, client, textControlId) =>
      {
        var textControl = myTextControlHost.TryGetTextControl(textControlId);
        if (textControl == null)
        {
          myLogger.Warn($"The client {client} focused the editor {textControlId}, which the backend does not have");
          return;
        }
        using (ClientId.CreateCookie(new ClientId(client))) textControl.Window.IsFocused.Value = true;
        focusLifetime.OnTermination(() =>
        {
          using (ClientId.CreateCookie(new ClientId(client))) textControl.Window.IsFocused.Value = false;
        });
      });
  }
}
