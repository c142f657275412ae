// Stand-in for the vendor platform's ResxEditorWindowHost: the host of a solution's resource files'
// editor. Initializing the editor puts the content that the IDE's host of the editor makes (its
// GetEditorContent) into the IDE's model of the editor, once.
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.ResxEditor;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public abstract class ResxEditorWindowHost
  {
    protected readonly ISolution ourSolution;

    protected ResxEditorWindowHost(ISolution solution) => ourSolution = solution;

    public abstract void ShowResxEditor(bool preselectGroups = true);

    protected void InitializeEditor(bool preselectGroups = true)
    {
      var model = ourSolution.GetProtocolSolution().GetResxEditorHost();
      if (model.Content.Value != null) return;
      var getContent = GetType().GetMethod("GetEditorContent", new[] { typeof(bool) });
      model.Content.Value = (BeControl)getContent?.Invoke(this, new object[] { preselectGroups });
    }
  }
}
