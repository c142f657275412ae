// Stand-in for the vendor platform's command-line mapper as a caller builds a program's arguments
// with it: the Unix-style builder writes each option that an options object sets as --key=value
// (a list of paths joined by its option's separator, a set flag as --key alone), quoted as needed.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using JetBrains.Util.CommandLineMapper.Attributes;

namespace JetBrains.Util.CommandLineMapper
{
  public static class CommandLineMapper
  {
    public static class CLI
    {
      public static class Builder
      {
        public static UnixStyleBuilder<T> UnixStyle<T>() => new UnixStyleBuilder<T>();

        public sealed class UnixStyleBuilder<T>
        {
          public string BuildArguments(T options)
          {
            var arguments = new List<string>();
            foreach (var property in typeof(T).GetProperties())
            {
              var option = property.GetCustomAttribute<OptionAttribute>();
              var value = option == null ? null : property.GetValue(options);
              if (value == null || value is false) continue;
              if (value is true)
              {
                arguments.Add($"--{option.Name}");
                continue;
              }
              var text = value switch
              {
                FileSystemPath path => path.FullPath,
                IEnumerable<FileSystemPath> paths => string.Join(((PathOptionAttribute) option).Separator.ToString(), paths.Select(p => p.FullPath)),
                _ => System.Convert.ToString(value, CultureInfo.InvariantCulture)
              };
              arguments.Add(CommandLineUtil.QuoteIfNeeded($"--{option.Name}={text}"));
            }
            return string.Join(" ", arguments);
          }
        }
      }
    }
  }
}
