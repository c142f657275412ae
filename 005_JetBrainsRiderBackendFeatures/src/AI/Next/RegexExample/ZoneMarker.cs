/*
 * Marks components in this namespace as needing the AI, project model, document model, text
 * control, PSI features and C# language zones. They are active only when every one of those zones
 * is present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.AI.Next.RegexExample
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IArtificialIntelligenceZone>, IRequire<IProjectModelZone>, IRequire<IDocumentModelZone>, IRequire<ITextControlsZone>, IRequire<PsiFeaturesImplZone>, IRequire<ILanguageCSharpZone>
  {
  }
}
