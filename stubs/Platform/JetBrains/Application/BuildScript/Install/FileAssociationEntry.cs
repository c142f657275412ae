// Stand-in for the vendor build system's FileAssociationEntry: a file extension that the installed
// product opens, with its type's name and icon.

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class FileAssociationEntry
  {
    private FileAssociationEntry(string extension, string typeName, string icon)
    {
      Extension = extension;
      TypeName = typeName;
      Icon = icon;
    }

    public string Extension { get; }
    public string TypeName { get; }
    public string Icon { get; }

    public static FileAssociationEntry RegisterAssociation(string extension, string typeName = null, string icon = null) =>
      new FileAssociationEntry(extension, typeName, icon);
  }
}
