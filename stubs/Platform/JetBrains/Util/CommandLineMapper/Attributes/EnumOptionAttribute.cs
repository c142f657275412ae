// Stand-in for the vendor platform's EnumOptionAttribute: an option naming a value of an enum,
// in any case.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public sealed class EnumOptionAttribute : OptionAttribute
  {
    private readonly Type myEnumType;

    public EnumOptionAttribute(string name, Type enumType) : base(name) { myEnumType = enumType; }

    protected override string ValueName => string.Join("|", Enum.GetNames(myEnumType));

    public override object Convert(string value) => Enum.Parse(myEnumType, value ?? throw new FormatException($"--{Name} needs a value"), true);
  }
}
