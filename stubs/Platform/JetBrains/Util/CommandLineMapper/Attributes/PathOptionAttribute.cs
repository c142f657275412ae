// Stand-in for the vendor platform's PathOptionAttribute: an option with a file-system path, kept
// as written (a relative path stays relative), or a list of paths joined by its separator when
// one is set.
using System;
using System.Linq;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public class PathOptionAttribute : OptionAttribute
  {
    public PathOptionAttribute(string name) : base(name) { }

    public char Separator { get; set; }

    protected override string ValueName => "path";

    public override object Convert(string value)
    {
      if (value == null) throw new FormatException($"--{Name} needs a path");
      return Separator == default
        ? FileSystemPath.TryParse(value)
        : value.Split(Separator, StringSplitOptions.RemoveEmptyEntries).Select(FileSystemPath.Parse).ToList();
    }
  }
}
