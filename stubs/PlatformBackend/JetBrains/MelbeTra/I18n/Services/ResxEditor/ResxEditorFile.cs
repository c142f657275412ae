// Stand-in for the vendor platform's files of the resource files' editor: a .resx file with its
// cultures' files (Name.culture.resx beside it), their entries read from the files' XML, and whether
// the editor shows its entries.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorFile
  {
    public ResxEditorFile(ResxEditorResourceAggregatedResourceFileKey key, IEnumerable<string> paths)
    {
      Key = key;
      Name = Path.GetFileName(key.Location.FullPath);
      foreach (var path in paths.OrderBy(p => p))
      {
        var culture = CultureOf(path) ?? "";
        foreach (var data in XDocument.Load(path).Root?.Elements("data") ?? Enumerable.Empty<XElement>())
        {
          var name = (string)data.Attribute("name");
          if (name == null) continue;
          if (!Entries.TryGetValue(name, out var entry))
            Entries[name] = entry = new ResxEditorEntry(name, data.Attribute("type") == null && data.Attribute("mimetype") == null);
          entry.Values[culture] = (string)data.Element("value");
          entry.Comment ??= (string)data.Element("comment");
        }
      }
    }

    public ResxEditorResourceAggregatedResourceFileKey Key { get; }
    public string Name { get; }
    public IDictionary<string, ResxEditorEntry> Entries { get; } = new SortedDictionary<string, ResxEditorEntry>();
    public IProperty<bool> IsSelected { get; } = new Property<bool>("ResxEditorFile.IsSelected");

    /// <summary>The culture of a culture's file (the segment before .resx that names a culture), or null for a neutral file.</summary>
    public static string CultureOf(string path)
    {
      var segment = Path.GetExtension(Path.GetFileNameWithoutExtension(path)).TrimStart('.');
      if (segment.Length == 0) return null;
      try
      {
        return CultureInfo.GetCultureInfo(segment, true).Name;
      }
      catch (CultureNotFoundException)
      {
        return null;
      }
    }
  }
}
