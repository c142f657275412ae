// Stand-in for the vendor platform's FileFormattingInfoBeControl: the content of the window that
// tells where a source file's formatting settings come from; here a label of the file shown.
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  public static class FileFormattingInfoBeControl
  {
    public static BeControl CreateFileFormattingInfoControl(FileFormattingInfoWindowModelBase model, Lifetime lifetime)
    {
      var label = BeControls.GetLabel();
      label.Text.Value = model.SourceFile.Value?.Name ?? "";
      return label;
    }
  }
}
