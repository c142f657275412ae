// Stand-in for the vendor platform's resource strings of the external sources: each key with its
// own name as value.
namespace JetBrains.MelbeTra.ExternalSources.Resources
{
  public static class Strings
  {
    public static string EnablePrivateSourceLinkSupport_BoolOption_Text => nameof(EnablePrivateSourceLinkSupport_BoolOption_Text);
  }
}
