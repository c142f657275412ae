namespace JetBrains.Rider.Model
{
  /// <summary>A build configuration of the solution with its platform, as the IDE names them.</summary>
  public sealed record RdConfigurationAndPlatform(string Configuration, string Platform);
}
