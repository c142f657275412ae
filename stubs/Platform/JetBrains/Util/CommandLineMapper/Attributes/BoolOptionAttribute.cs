// Stand-in for the vendor platform's BoolOptionAttribute: a flag, true when given bare.
namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class BoolOptionAttribute : OptionAttribute
  {
    public BoolOptionAttribute(string name) : base(name) { }

    public override bool TryConvert(string text, out object value)
    {
      var flag = true;
      var parsed = text == null || bool.TryParse(text, out flag);
      value = flag;
      return parsed;
    }
  }
}
