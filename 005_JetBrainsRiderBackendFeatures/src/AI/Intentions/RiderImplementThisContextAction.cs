/*
 * Registers the C# "[AI] Implement this" context action. All behaviour comes from
 * ImplementThisContextActionBase, and this class only supplies the attribute metadata and passes
 * the data provider to the base. Priority is short.MinValue, the smallest value that field can
 * hold.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.ContextActions;
using JetBrains.MelbeTra.Feature.Services.CSharp.ContextActions;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.AI.Intentions;

[ContextAction(GroupType = typeof(CommonContextActions), 
               Name = "[AI] Implement this", 
               Description = "Implement function powered by AI",
               Priority = short.MinValue)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class RiderImplementThisContextAction : ImplementThisContextActionBase
{
  public RiderImplementThisContextAction([NotNull] LanguageIndependentContextActionDataProvider dataProvider)
    : base(dataProvider) {}
}
