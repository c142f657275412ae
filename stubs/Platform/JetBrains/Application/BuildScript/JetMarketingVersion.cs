// Stand-in for the vendor platform's JetMarketingVersion: a product version as it is shown.
namespace JetBrains.Application.BuildScript
{
  public sealed record JetMarketingVersion(string Text)
  {
    public override string ToString() => Text;
  }
}
