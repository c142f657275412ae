// Stand-in for the vendor platform's ResxEditorModel: the view model of the resource files' editor:
// its files and the entries of those selected (all of them where the groups are preselected).
using System.Collections.Generic;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorModel : IAutomation
  {
    public ResxEditorModel(Lifetime lifetime, IEnumerable<ResxEditorFile> files, bool preselectGroups)
    {
      Context = new ResxEditorContext(lifetime, files);
      foreach (var file in Context.Files.Values) file.IsSelected.Value = preselectGroups;
      Files = new ResxEditorFilesCollectionModel(Context);
      Items = new ResxEditorItemsCollectionModel(lifetime, Context);
    }

    public ResxEditorContext Context { get; }
    public ResxEditorFilesCollectionModel Files { get; }
    public ResxEditorItemsCollectionModel Items { get; }
  }
}
