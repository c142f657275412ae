// Stand-in for the vendor platform's entries of the resource files' editor: a resource of a file,
// with its value in each culture (the neutral one under ""), its comment, and whether it is a string.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class ResxEditorEntry
  {
    public ResxEditorEntry(string name, bool isString)
    {
      Name = name;
      IsString = isString;
    }

    public string Name { get; }
    public bool IsString { get; }
    public string Comment { get; set; }
    public IDictionary<string, string> Values { get; } = new SortedDictionary<string, string>();
  }
}
