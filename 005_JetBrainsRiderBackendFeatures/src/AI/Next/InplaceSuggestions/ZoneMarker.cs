/*
 * Zone marker that loads this namespace's components only when the project model, AI, document
 * model, text controls, PSI features implementation and C# language zones are all present. The
 * alias ties PsiFeaturesImplZone to the type in the Resources.Shell namespace.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using PsiFeaturesImplZone = JetBrains.MelbeTra.Resources.Shell.PsiFeaturesImplZone;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions;

[ZoneMarker]
public class ZoneMarker: IRequire<IProjectModelZone>,
                         IRequire<IArtificialIntelligenceZone>,
                         IRequire<IDocumentModelZone>,
                         IRequire<ITextControlsZone>,
                         IRequire<PsiFeaturesImplZone>,
                         IRequire<ILanguageCSharpZone>
{}
