// Stand-in for the vendor build system's DirectoryAssociationEntry: an entry of the shell's menu of
// folders that opens a folder in the installed product.

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class DirectoryAssociationEntry
  {
    private DirectoryAssociationEntry(string title, bool background, int iconIndex, string icon, string arguments)
    {
      Title = title;
      IsBackground = background;
      IconIndex = iconIndex;
      Icon = icon;
      Arguments = arguments;
    }

    public string Title { get; }
    /// <summary>Whether the entry is in the menu of a folder's background (else of the folder).</summary>
    public bool IsBackground { get; }
    public int IconIndex { get; }
    public string Icon { get; }
    public string Arguments { get; }

    public static DirectoryAssociationEntry FolderContextMenu(string title, int iconIndex, string icon, string arguments) =>
      new DirectoryAssociationEntry(title, false, iconIndex, icon, arguments);

    public static DirectoryAssociationEntry FolderBackgroundContextMenu(string title, int iconIndex, string icon, string arguments) =>
      new DirectoryAssociationEntry(title, true, iconIndex, icon, arguments);
  }
}
