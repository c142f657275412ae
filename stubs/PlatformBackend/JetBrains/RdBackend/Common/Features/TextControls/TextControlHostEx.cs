// Stand-in for the vendor platform's access to the solution's host of the backend's editors.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public static class TextControlHostEx
  {
    public static TextControlHostBase GetTextControlHost(this ISolution solution) => solution.GetComponent<TextControlHostBase>();
  }
}
