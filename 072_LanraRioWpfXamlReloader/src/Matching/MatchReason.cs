/*
 * Declares an internal enum of three match reasons, valued 0 through 2.
 */
namespace LanraRio.Wpf.XamlReloader.Matching;

internal enum MatchReason {
  Root,
  Name,
  Structural
}
