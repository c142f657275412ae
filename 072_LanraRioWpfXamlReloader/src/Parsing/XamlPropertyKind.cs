/*
 * Declares a public enum of three property kinds; Regular, valued zero, is the default.
 */
namespace LanraRio.Wpf.XamlReloader.Parsing;

public enum XamlPropertyKind {
  Regular,
  Resources,
  Style,
}
