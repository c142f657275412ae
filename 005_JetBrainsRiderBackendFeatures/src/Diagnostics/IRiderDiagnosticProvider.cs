/*
 * Diagnostic source that supplies a title and text, with a check for whether it is enabled.
 */
namespace JetBrains.Rider.Backend.Features.Diagnostics;

public interface IRiderDiagnosticProvider {
  
  bool IsEnabled();
  string GetTitle();
  string GetText();
}
