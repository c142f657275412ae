// Stand-in for the vendor platform's EnumOptionAttribute: an option naming a value of an enum,
// in any case.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class EnumOptionAttribute : OptionAttribute
  {
    private readonly Type myEnumType;

    public EnumOptionAttribute(string name, Type enumType) : base(name) { myEnumType = enumType; }

    public override bool TryConvert(string text, out object value) => Enum.TryParse(myEnumType, text, true, out value);
  }
}
