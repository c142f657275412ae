// Stand-in for the vendor platform's base of the command-line option attributes: the option's
// name, its one-letter alias, its help text, its default, and how its value converts.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public abstract class OptionAttribute : Attribute
  {
    protected OptionAttribute(string name) { Name = name; }

    public string Name { get; }
    public string Alias { get; set; }
    public string HelpText { get; set; }
    public object DefaultValue { get; set; }

    public abstract bool TryConvert(string text, out object value);
  }
}
