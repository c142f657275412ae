// Stand-in for the vendor platform's command-line Mapper: maps options onto the properties of an
// options class that carry option attributes, and writes its usage text.
using System.Linq;
using System.Reflection;
using System.Text;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public static class Mapper
  {
    public static ICommandLineMapper<T> Default<T>() where T : class, new() => new AttributeMapper<T>();

    private sealed class AttributeMapper<T> : ICommandLineMapper<T>, IHelpGenerator where T : class, new()
    {
      private readonly (PropertyInfo Property, OptionAttribute Option)[] myOptions = typeof(T).GetProperties()
        .Select(property => (property, property.GetCustomAttribute<OptionAttribute>()))
        .Where(x => x.Item2 != null).ToArray();

      public IHelpGenerator HelpGenerator => this;

      public T Map(ICommandLineParser parser)
      {
        var result = new T();
        foreach (var (property, option) in myOptions)
          if (option.DefaultValue != null)
            property.SetValue(result, option.DefaultValue);

        foreach (var (key, text) in parser.Options)
        {
          var (property, option) = myOptions.FirstOrDefault(x => x.Option.Name == key || x.Option.Alias == key);
          if (option == null || !option.TryConvert(text, out var value))
            return null;
          property.SetValue(result, value);
        }
        return result;
      }

      public string GenerateHelp()
      {
        var help = new StringBuilder($"Usage: {typeof(T).GetCustomAttribute<AppNameAttribute>()?.Name ?? typeof(T).Name} [options]");
        foreach (var (_, option) in myOptions)
          help.AppendLine().Append($"  --{option.Name}{(option.Alias != null ? ", -" + option.Alias : "")}  {option.HelpText}");
        return help.ToString();
      }
    }
  }
}
