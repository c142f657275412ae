// Stand-in for the vendor platform's ResxEditorContext: the state of the resource files' editor: its
// files, which of them it shows, the search text, and the switches of its toolbar. Clear deselects
// every file.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorContext
  {
    public ResxEditorContext(Lifetime lifetime, IEnumerable<ResxEditorFile> files)
    {
      foreach (var file in files) Files[file.Key] = file;
      Clear.Advise(lifetime, () =>
      {
        foreach (var file in Files.Values) file.IsSelected.Value = false;
      });
    }

    public IDictionary<ResxEditorResourceAggregatedResourceFileKey, ResxEditorFile> Files { get; } =
      new Dictionary<ResxEditorResourceAggregatedResourceFileKey, ResxEditorFile>();

    public ISimpleSignal Clear { get; } = new SimpleSignal("ResxEditorContext.Clear");
    public IProperty<string> SearchFilter { get; } = new Property<string>("ResxEditorContext.SearchFilter", "");
    public IProperty<bool> ShowComments { get; } = new Property<bool>("ResxEditorContext.ShowComments");
    public IProperty<bool> OrderByFullPath { get; } = new Property<bool>("ResxEditorContext.OrderByFullPath");
    public IProperty<bool> ShowOnlyErrorsFilter { get; } = new Property<bool>("ResxEditorContext.ShowOnlyErrorsFilter");
    public IProperty<bool> ShowOnlyStringResourcesFilter { get; } = new Property<bool>("ResxEditorContext.ShowOnlyStringResourcesFilter");
  }
}
