// Stand-in for the vendor platform's older SupportedThemes: the themes an Avalonia view of the IDE
// can be drawn in.
namespace JetBrains.UI.Avalonia.OldTheming
{
  public enum SupportedThemes
  {
    Light,
    Dark,
    New_Light,
    New_Dark,
    ExperimentalLight,
    ExperimentalDark,
    IslandsLight,
    IslandsDark
  }
}
