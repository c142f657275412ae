// Stand-in for the vendor platform's DirectoryOptionAttribute: an option naming a folder that
// exists, given as a FileSystemPath.
using System.IO;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class DirectoryOptionAttribute : OptionAttribute
  {
    public DirectoryOptionAttribute(string name) : base(name) { }

    public override bool TryConvert(string text, out object value)
    {
      value = null;
      if (string.IsNullOrEmpty(text)) return false;
      var path = FileSystemPath.Parse(Path.GetFullPath(text));
      value = path;
      return path.ExistsDirectory;
    }
  }
}
