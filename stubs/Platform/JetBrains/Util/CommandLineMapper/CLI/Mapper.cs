// Stand-in for the vendor platform's command-line mappers. The default one fills the properties
// of an options type that carry option attributes, from the keys of the same name.
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Util.CommandLineMapper.CLI
{
  public static class Mapper
  {
    public static ICommandLineMapper<T> Default<T>(ICommandLineParser parser = null) where T : class, new() => new AttributeMapper<T>();

    private sealed class AttributeMapper<T> : ICommandLineMapper<T> where T : class, new()
    {
      public HelpGenerator HelpGenerator { get; } = new HelpGenerator(typeof(T));

      /// <summary>
      /// Null when a required option is missing, a value does not convert, a key is given twice,
      /// or (unless the parser lets undefined keys through) a key or word is not defined.
      /// </summary>
      public T Map(ICommandLineParser parser)
      {
        var properties = typeof(T).GetProperties()
          .Select(p => (Property: p, Option: p.GetCustomAttribute<OptionAttribute>()))
          .Where(p => p.Option != null)
          .ToList();
        if (!parser.TreatUndefinedKeyAsIs &&
            (parser.FreeArguments.Count > 0 || parser.Options.Any(o => properties.All(p => !p.Option.Matches(o.Key)))))
          return null;

        var result = new T();
        foreach (var (property, option) in properties)
        {
          var given = parser.Options.Where(o => option.Matches(o.Key)).ToList();
          if (given.Count > 1) return null;
          if (given.Count == 0)
          {
            if (option.IsRequired) return null;
            if (option.DefaultValue != null) property.SetValue(result, option.DefaultValue);
            continue;
          }
          try
          {
            property.SetValue(result, option.Convert(given[0].Value));
          }
          catch (Exception e) when (e is FormatException or OverflowException or ArgumentException)
          {
            return null;
          }
        }
        return result;
      }
    }
  }
}
