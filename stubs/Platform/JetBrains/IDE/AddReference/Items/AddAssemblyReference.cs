// Stand-in for the vendor platform's AddAssemblyReference: an assembly file chosen in the add-reference dialog.
using JetBrains.Util;

namespace JetBrains.IDE.AddReference.Items
{
  public class AddAssemblyReference
  {
    public AddAssemblyReference(VirtualFileSystemPath path) { Path = path; }

    public VirtualFileSystemPath Path { get; }
  }
}
