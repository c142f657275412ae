// Stand-in for Windows Forms' ResXResourceReader (System.Windows.Forms, which runs on Windows only and
// which no registry serves for this platform): the entries of a .resx file, each its name and value.
// It reads the string entries; an entry of another type (a bitmap, a file reference) would need that
// type's converter, so it stops the reading with the entry's name and type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace System.Resources
{
  public sealed class ResXResourceReader : IEnumerable, IDisposable
  {
    private readonly TextReader myReader;

    public ResXResourceReader(TextReader reader) => myReader = reader;

    /// <summary>The folder that the file references of entries are relative to.</summary>
    public string BasePath { get; set; }

    public IDictionaryEnumerator GetEnumerator()
    {
      var entries = new Hashtable();
      foreach (var data in XDocument.Load(myReader).Root!.Elements("data"))
      {
        var name = (string)data.Attribute("name");
        var type = (string)data.Attribute("type");
        if (type != null && !type.StartsWith("System.String", StringComparison.Ordinal))
          throw new NotSupportedException($"The resource '{name}' is of type {type}, which is not read here");
        entries[name] = (string)data.Element("value") ?? "";
      }
      return entries.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose() => myReader.Dispose();
  }
}
