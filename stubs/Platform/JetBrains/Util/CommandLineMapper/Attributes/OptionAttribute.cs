// Stand-in for the vendor platform's command-line mapper: the base of the attributes that bind a
// property of an options class to a named command-line option.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public abstract class OptionAttribute : Attribute
  {
    protected OptionAttribute(string name) => Name = name;

    public string Name { get; }
    public bool IsRequired { get; set; }
    public string HelpText { get; set; }

    /// <summary>Turns the option's text into the property's value.</summary>
    public abstract object Convert(string value);
  }
}
