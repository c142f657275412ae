// Stand-in for the vendor platform's ChooseFileType: a kind of file that a file dialog offers, by
// its name and extensions.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public class ChooseFileType
  {
    public ChooseFileType(string displayName, params string[] extensions)
    {
      DisplayName = displayName;
      Extensions = extensions;
    }

    public string DisplayName { get; }
    public IReadOnlyList<string> Extensions { get; }

    /// <summary>All files, the only kind offered.</summary>
    public static readonly ChooseFileType[] AllFilesOnly = { new("All files", "*.*") };

    /// <summary>The file types of a dialog: one, of the extensions given.</summary>
    public static ChooseFileType[] Add(string[] extensions, string displayName) => new[] { new ChooseFileType(displayName, extensions) };
  }
}
