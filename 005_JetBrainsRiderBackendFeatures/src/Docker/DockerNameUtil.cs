/*
 * Turns an arbitrary name into a lowercase Docker service name. A lowercased name that already
 * fits the pattern is returned unchanged; otherwise only letters, digits and separators are kept.
 */
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Docker;

public static class DockerNameUtil
{
  private const string ServiceNamePattern = "^[a-z0-9][\\w.-]{0,127}$";

  private static readonly Regex ourNameRegex = new(ServiceNamePattern);

  public static string RemoveInvalidSymbols([NotNull] string name)
  {
    var nameLowcase = name.ToLower();
    if (ourNameRegex.IsMatch(nameLowcase))
    {
      return nameLowcase;
    }
    var builder = new StringBuilder(nameLowcase.Length);
    foreach (var @char in nameLowcase)
    {
      if (@char is >= 'a' and <= 'z' or >= '0' and <= '9')
      {
        builder.Append(@char);
      }

      // A separator is kept only once a letter or digit has been written, so "_Web.Api" becomes
      // "web.api". The result is empty if the name has no ASCII letter or digit.
      if (@char is '.' or '-' or '_')
      {
        if (!builder.IsEmpty())
        {
          builder.Append(@char);
        }
      }
    }

    return builder.ToString();
  }
}
