// Stand-in for the vendor platform's PathOptionAttribute: an option with a file-system path,
// kept as written (a relative path stays relative).
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public class PathOptionAttribute : OptionAttribute
  {
    public PathOptionAttribute(string name) : base(name) { }

    protected override string ValueName => "path";

    public override object Convert(string value) =>
      FileSystemPath.TryParse(value ?? throw new FormatException($"--{Name} needs a path"));
  }
}
