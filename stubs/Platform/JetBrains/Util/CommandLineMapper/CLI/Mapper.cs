// Stand-in for the vendor platform's command-line mapper: maps the options of a parsed command
// line to the properties of an options class by their option attributes.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public static class Mapper
  {
    public static ICommandLineMapper<T> Default<T>(ICommandLineParser parser) where T : new() => new Mapper<T>();
  }

  internal sealed class Mapper<T> : ICommandLineMapper<T>, IHelpGenerator where T : new()
  {
    private static readonly (PropertyInfo Property, OptionAttribute Option)[] ourOptions = typeof(T).GetProperties()
      .Select(p => (p, p.GetCustomAttribute<OptionAttribute>())).Where(x => x.Item2 != null).ToArray();

    public T Map(ICommandLineParser parser)
    {
      var options = new T();
      foreach (var (property, option) in ourOptions)
      {
        var value = parser.TryGetValue(option.Name);
        if (value == null)
        {
          if (option.IsRequired) return default;
          continue;
        }
        try
        {
          property.SetValue(options, option.Convert(value));
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
        {
          return default;
        }
      }
      return options;
    }

    public IHelpGenerator HelpGenerator => this;

    public string GenerateHelp()
    {
      var help = new StringBuilder($"Usage: {typeof(T).GetCustomAttribute<AppNameAttribute>()?.Name ?? typeof(T).Name} [options]");
      foreach (var (_, option) in ourOptions)
        help.AppendLine().Append($"  --{option.Name}{(option.IsRequired ? " (required)" : "")}  {option.HelpText}");
      return help.ToString();
    }
  }
}
