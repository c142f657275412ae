// Stand-in for the vendor platform's JetSemanticVersion: a product's version.
namespace JetBrains.Util
{
  public sealed class JetSemanticVersion
  {
    public JetSemanticVersion(System.Version version) { Version = version; }

    public System.Version Version { get; }
    public override string ToString() => Version.ToString();
  }
}
