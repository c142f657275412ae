// Stand-in for the vendor platform's command-line mapper: an integer option.
using System.Globalization;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class IntOptionAttribute : OptionAttribute
  {
    public IntOptionAttribute(string name) : base(name) { }

    public override object Convert(string value) => int.Parse(value, CultureInfo.InvariantCulture);
  }
}
