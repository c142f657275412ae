// Stand-in for the vendor platform's BoolOptionAttribute: a flag, true when its key stands alone.
namespace JetBrains.Util.CommandLineMapper.Attributes
{
  public class BoolOptionAttribute : OptionAttribute
  {
    public BoolOptionAttribute(string name) : base(name) { }

    public override string Usage => $"--{Name}{(Alias != null ? ", -" + Alias : "")}";
    protected override string ValueName => "bool";

    public override object Convert(string value) => value == null || bool.Parse(value);
  }
}
