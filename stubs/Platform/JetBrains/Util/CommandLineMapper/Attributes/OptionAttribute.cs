// Stand-in for the vendor platform's base of the option attributes: the key of a property of an
// options type, and how its value is read.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public abstract class OptionAttribute : Attribute
  {
    protected OptionAttribute(string name) { Name = name; }

    public string Name { get; }
    public string Alias { get; set; }
    public bool IsRequired { get; set; }
    public string HelpText { get; set; }
    public object DefaultValue { get; set; }

    /// <summary>How the option is written in help.</summary>
    public virtual string Usage => $"--{Name}{(Alias != null ? ", -" + Alias : "")} <{ValueName}>";
    protected abstract string ValueName { get; }

    public bool Matches(string key) =>
      string.Equals(key, Name, StringComparison.OrdinalIgnoreCase) || Alias != null && string.Equals(key, Alias, StringComparison.Ordinal);

    /// <summary>The property's value from the text given with the key (null for a key alone).</summary>
    public abstract object Convert(string value);
  }
}
