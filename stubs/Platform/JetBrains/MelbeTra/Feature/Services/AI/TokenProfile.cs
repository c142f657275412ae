// Stand-in for the vendor platform's TokenProfile: which model's tokens a counter counts.
namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public enum TokenProfile
  {
    /// <summary>The chat models' tokens (the cl100k_base encoding).</summary>
    Default
  }
}
