/*
 * Kinds of ASP.NET code generator commands, from area to view.
 */
namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command;

public enum GeneratorKind
{
  Area,

  Controller,

  Identity,

  RazorPage,

  View
}
