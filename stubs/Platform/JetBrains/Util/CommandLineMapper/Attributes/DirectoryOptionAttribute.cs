// Stand-in for the vendor platform's DirectoryOptionAttribute: an option naming a folder that
// exists, given as a FileSystemPath.
using System;
using System.IO;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class DirectoryOptionAttribute : OptionAttribute
  {
    public DirectoryOptionAttribute(string name) : base(name) { }

    protected override string ValueName => "dir";

    public override object Convert(string value)
    {
      if (string.IsNullOrEmpty(value)) throw new FormatException($"--{Name} needs a folder");
      var path = FileSystemPath.Parse(Path.GetFullPath(value));
      if (!path.ExistsDirectory) throw new ArgumentException($"--{Name}: no folder {path}");
      return path;
    }
  }
}
