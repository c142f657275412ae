/*
 * Pairs an external documentation address with the short name shown in its link text.
 */
using System;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  public class ExternalDocLink
  {
    public ExternalDocLink(Uri url, string shortName)
    {
      Url = url;
      ShortName = shortName;
    }

    public Uri Url { get; }
    public string ShortName { get; }
  }
}
