/*
 * Enumerates the two template languages, C# and F#, with fixed values.
 */
namespace JetBrains.Rider.Backend.Features.AzureFunctions.Templates;

internal enum AzureFunctionsLanguage
{
    CSharp = 0,
    FSharp = 1,
}
