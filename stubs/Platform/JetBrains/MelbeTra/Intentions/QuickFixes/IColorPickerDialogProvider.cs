// Stand-in for the vendor platform's IColorPickerDialogProvider: the dialog where the user picks a
// color (null when none is picked), which the IDE shows.
using JetBrains.ProjectModel;
using JetBrains.Util.Media;

namespace JetBrains.MelbeTra.Intentions.QuickFixes
{
  public interface IColorPickerDialogProvider
  {
    JetRgbaColor? ShowColorPickerDialog(JetRgbaColor? preselectedColor, ISolution solution);
  }
}
