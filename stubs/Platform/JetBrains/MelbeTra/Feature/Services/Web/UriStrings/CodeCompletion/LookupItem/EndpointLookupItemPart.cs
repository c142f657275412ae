// Stand-in for the vendor platform's EndpointLookupItemPart: a part of a completed URL.

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem
{
  public class EndpointLookupItemPart
  {
    public EndpointLookupItemPart(string unescapedValue, EndpointLookupItemPartType type)
    {
      UnescapedValue = unescapedValue;
      Type = type;
    }

    public string UnescapedValue { get; }
    public EndpointLookupItemPartType Type { get; }
  }
}
