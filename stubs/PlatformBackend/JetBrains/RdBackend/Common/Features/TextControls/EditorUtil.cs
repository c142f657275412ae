// Stand-in for the vendor platform's EditorUtil: where the IDE shows an editor that the backend
// opens with the given options (files are opened in the editor area).
using JetBrains.IDE;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public static class EditorUtil
  {
    public static TextControlLocation ToTextControlLocation(OpenFileOptions options) => TextControlLocation.Editor;
  }
}
