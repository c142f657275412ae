// Stand-in for the vendor platform's TextControlProperties: the settings of the editors (the IDE's
// editors have their own).
using JetBrains.Application;

namespace JetBrains.TextControl.TextControlsManagement
{
  [ShellComponent]
  public class TextControlProperties
  {
  }
}
