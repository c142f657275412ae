// Stand-in for the vendor platform's IntOptionAttribute: an option with a whole number.
using System;
using System.Globalization;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public class IntOptionAttribute : OptionAttribute
  {
    public IntOptionAttribute(string name) : base(name) { }

    protected override string ValueName => "int";

    public override object Convert(string value) =>
      int.Parse(value ?? throw new FormatException($"--{Name} needs a number"), NumberStyles.Integer, CultureInfo.InvariantCulture);
  }
}
