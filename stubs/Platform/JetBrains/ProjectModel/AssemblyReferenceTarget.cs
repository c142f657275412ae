// Stand-in for the vendor platform's AssemblyReferenceTarget: the assembly that a reference names,
// with the file that the reference hints at.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public sealed class AssemblyReferenceTarget
  {
    public AssemblyReferenceTarget(string name, VirtualFileSystemPath hintLocation)
    {
      Name = name;
      HintLocation = hintLocation;
    }

    public string Name { get; }
    public VirtualFileSystemPath HintLocation { get; }
  }
}
