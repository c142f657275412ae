/*
 * Holds the template parameter name that marks a Blazor WebAssembly project as hosted.
 */
namespace JetBrains.Rider.Backend.Features.Wasm.Blazor.ProjectTemplates;

public static class BlazorWasmTemplateConstants
{
  public const string IsHostedParameterName = "Hosted";
}
