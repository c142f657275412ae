using JetBrains.UI.Icons;

namespace JetBrains.dotCover.Ide.Core.Resources
{
  /// <summary>
  /// The icons of the actions that run tests with coverage, each named after its class.
  /// </summary>
  public static class UnitTestingCoverageThemedIcons
  {
    public sealed class Cover { public static readonly IconId Id = new IconId(nameof(Cover)); }
    public sealed class CoverAll { public static readonly IconId Id = new IconId(nameof(CoverAll)); }
  }
}
