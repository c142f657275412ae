// Stand-in for the vendor platform's command-line mapper: a path option, or a list of paths joined
// by its separator when one is set.
using System.Linq;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class PathOptionAttribute : OptionAttribute
  {
    public PathOptionAttribute(string name) : base(name) { }

    public char Separator { get; set; }

    public override object Convert(string value) =>
      Separator == default
        ? FileSystemPath.Parse(value)
        : value.Split(Separator, System.StringSplitOptions.RemoveEmptyEntries).Select(FileSystemPath.Parse).ToList();
  }
}
