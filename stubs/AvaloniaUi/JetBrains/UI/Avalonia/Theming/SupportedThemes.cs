// Stand-in for the vendor platform's SupportedThemes: the themes an Avalonia view of the IDE can
// be drawn in.
namespace JetBrains.UI.Avalonia.Theming
{
  public enum SupportedThemes
  {
    IntelliJDarkBlue,
    DarculaBlue,
    LightBlue,
    LightWhite,
    HighContrast,
    HighContrastBlue
  }
}
