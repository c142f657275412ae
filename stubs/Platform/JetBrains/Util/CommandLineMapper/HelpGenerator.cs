// Stand-in for the vendor platform's HelpGenerator: the usage text of an options type, from its
// attributes.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Util.CommandLineMapper
{
  public class HelpGenerator
  {
    private readonly Type myOptionsType;

    public HelpGenerator(Type optionsType) { myOptionsType = optionsType; }

    public string GenerateHelp()
    {
      var appName = myOptionsType.GetCustomAttribute<AppNameAttribute>()?.Name ?? myOptionsType.Name;
      var options = myOptionsType.GetProperties().Select(p => p.GetCustomAttribute<OptionAttribute>()).Where(a => a != null).ToList();
      var text = new StringBuilder("Usage: " + appName);
      foreach (var option in options)
        text.Append(option.IsRequired ? $" {option.Usage}" : $" [{option.Usage}]");
      text.AppendLine();
      var width = options.Count == 0 ? 0 : options.Max(o => o.Usage.Length);
      foreach (var option in options)
        text.AppendLine($"  {option.Usage.PadRight(width)}  {option.HelpText}{(option.IsRequired ? " (required)" : "")}");
      return text.ToString();
    }
  }
}
