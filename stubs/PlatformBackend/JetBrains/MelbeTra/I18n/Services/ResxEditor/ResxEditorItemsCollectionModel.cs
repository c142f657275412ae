// Stand-in for the vendor platform's ResxEditorItemsCollectionModel: the entries of the selected files,
// a row each (its name, its value in each culture, and its comment where comments are shown), kept up
// to date with the selection, the search text and the toolbar's filters and order. An entry is an
// error where a culture of its file has no value for it.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorItemsCollectionModel
  {
    public ResxEditorItemsCollectionModel(Lifetime lifetime, ResxEditorContext context)
    {
      Context = context;
      foreach (var file in context.Files.Values) file.IsSelected.Change.Advise(lifetime, _ => Refresh());
      context.SearchFilter.Change.Advise(lifetime, _ => Refresh());
      foreach (var flag in new[] { context.ShowComments, context.OrderByFullPath, context.ShowOnlyErrorsFilter, context.ShowOnlyStringResourcesFilter })
        flag.Change.Advise(lifetime, _ => Refresh());
      Refresh();
    }

    public ResxEditorContext Context { get; }
    public BeGrid Tree { get; } = new BeGrid(GridOrientation.Vertical);

    private void Refresh()
    {
      var search = Context.SearchFilter.Value ?? "";
      var rows = Context.Files.Values.Where(f => f.IsSelected.Value).SelectMany(file =>
        {
          var cultures = file.Entries.Values.SelectMany(e => e.Values.Keys).Distinct().ToList();
          return file.Entries.Values.Select(entry => (file, entry, isError: cultures.Any(c => !entry.Values.ContainsKey(c))));
        })
        .Where(row => !Context.ShowOnlyStringResourcesFilter.Value || row.entry.IsString)
        .Where(row => !Context.ShowOnlyErrorsFilter.Value || row.isError)
        .Where(row => search.Length == 0 || row.entry.Name.Contains(search, System.StringComparison.OrdinalIgnoreCase) ||
                      row.entry.Values.Values.Any(v => v != null && v.Contains(search, System.StringComparison.OrdinalIgnoreCase)))
        .OrderBy(row => Context.OrderByFullPath.Value ? row.file.Key.ToString() : "").ThenBy(row => row.entry.Name)
        .ToList();
      Tree.Items.Clear();
      foreach (var (file, entry, _) in rows)
      {
        var row = new BeGrid(GridOrientation.Horizontal);
        row.Items.Add(new BeLabel(Context.OrderByFullPath.Value ? file.Name + "/" + entry.Name : entry.Name, false));
        foreach (var (culture, value) in entry.Values) row.Items.Add(new BeLabel(culture.Length == 0 ? value : culture + ": " + value, false));
        if (Context.ShowComments.Value && entry.Comment != null) row.Items.Add(new BeLabel(entry.Comment, false));
        Tree.Items.Add(row);
      }
    }
  }
}
