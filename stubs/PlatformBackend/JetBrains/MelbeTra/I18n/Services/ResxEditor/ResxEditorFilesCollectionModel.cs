// Stand-in for the vendor platform's ResxEditorFilesCollectionModel: the tree of the editor's files (a root each).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.TreeModels.New;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorFilesCollectionModel
  {
    public ResxEditorFilesCollectionModel(ResxEditorContext context)
    {
      Context = context;
      Roots = context.Files.Values.OrderBy(f => f.Key.ToString()).Select(f => (ITreeModelNode)new ResxEditorFileNode(f)).ToList();
    }

    public ResxEditorContext Context { get; }
    public IReadOnlyList<ITreeModelNode> Roots { get; }
  }
}
