// Stand-in for the vendor platform's IntOptionAttribute: an option with a whole number.
using System.Globalization;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class IntOptionAttribute : OptionAttribute
  {
    public IntOptionAttribute(string name) : base(name) { }

    public override bool TryConvert(string text, out object value)
    {
      var parsed = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number);
      value = number;
      return parsed;
    }
  }
}
