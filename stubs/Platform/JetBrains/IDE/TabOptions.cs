// Stand-in for the vendor platform's TabOptions: how an editor's tab is opened.
using System;

namespace JetBrains.IDE
{
  [Flags]
  public enum TabOptions
  {
    Default = 0,
    PreviewTab = 1,
    SetCurrentTargetFrameworkId = 2,
    NewTab = 4,
    PinnedTabAndPinsIt = 8,
    Unknown = 16,
    NoActivate = 32,
    SelectWithContext = 64,
    SwitchToWindow = 128,
    ReusePreview = 256
  }
}
