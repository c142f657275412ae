// Stand-in for the vendor platform's ClipboardManager: the paste handlers registered while their
// lifetimes last (the paste action that runs them is the IDE's).
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.Clipboard
{
  [ShellComponent]
  public class ClipboardManager
  {
    private readonly List<ClipboardHandler> myPasteHandlers = new List<ClipboardHandler>();

    public void RegisterPasteHandler(Lifetime lifetime, ClipboardHandler handler) =>
      lifetime.Bracket(() => { lock (myPasteHandlers) myPasteHandlers.Add(handler); }, () => { lock (myPasteHandlers) myPasteHandlers.Remove(handler); });
  }
}
