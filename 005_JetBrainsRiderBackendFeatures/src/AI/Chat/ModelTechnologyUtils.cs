/*
 * Converts backend AI-context values into the protocol model's types. FromModelLevel maps context
 * levels, and ToModelTechnologiesData maps detected technologies into model records. Both mappings
 * match members by the same name. Any value without a listed arm throws
 * InvalidEnumArgumentException carrying the value's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.AI.Context.DataProviders;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.AI.Chat;

/// <summary>
/// Holds only stateless, pure mapping helpers, so they can be called from any thread.
/// </summary>
public static class ModelTechnologyUtils
{
  /// <summary>
  /// Only the three listed levels map; a level added on the backend side throws here until an arm
  /// is added.
  /// </summary>
  public static ChatContextDataProvider.ContextLevel FromModelLevel(ContextLevel level) => level switch
  {
    ContextLevel.ProjectOnly => ChatContextDataProvider.ContextLevel.ProjectOnly,
    ContextLevel.Recursive => ChatContextDataProvider.ContextLevel.Recursive,
    ContextLevel.RecursiveDependencies => ChatContextDataProvider.ContextLevel.RecursiveDependencies,
    var _ => throw new InvalidEnumArgumentException(level.ToString())
  };

  /// <summary>
  /// Game engine details keep their build-from-source flag. All details map their type through
  /// ToModelType.
  /// </summary>
  public static List<TechnologyData> ToModelTechnologiesData(IEnumerable<TechnologyDetails> details) => details
    .Select(x =>
      x is GameEngineDetails gameEngine ? new GameEngineData(gameEngine.IsBuiltFromSource, gameEngine.Name, gameEngine.Version, ToModelType(gameEngine.Type)) :
      new TechnologyData(x.Name, x.Version, ToModelType(x.Type))).ToList();

  /// <summary>
  /// Eleven technology types map one to one. ToModelTechnologiesData calls this inside Select, but
  /// its ToList forces every item, so an unknown type throws at that call rather than later. The
  /// GameEngineDetails test there runs first so engine entries become GameEngineData and keep their
  /// flag.
  /// </summary>
  private static TechnologyType ToModelType(TechnologyDetails.TechnologyType type) => type switch
  {
    TechnologyDetails.TechnologyType.AspNet => TechnologyType.AspNet,
    TechnologyDetails.TechnologyType.AspNetCore => TechnologyType.AspNetCore,
    TechnologyDetails.TechnologyType.Blazor => TechnologyType.Blazor,
    TechnologyDetails.TechnologyType.Console => TechnologyType.Console,
    TechnologyDetails.TechnologyType.Forms => TechnologyType.Forms,
    TechnologyDetails.TechnologyType.Gestalt => TechnologyType.Gestalt,
    TechnologyDetails.TechnologyType.GtkSharp => TechnologyType.GtkSharp,
    TechnologyDetails.TechnologyType.Maui => TechnologyType.Maui,
    TechnologyDetails.TechnologyType.NUnit => TechnologyType.NUnit,
    TechnologyDetails.TechnologyType.Wpf => TechnologyType.Wpf,
    TechnologyDetails.TechnologyType.Xunit => TechnologyType.Xunit,
    var _ => throw new InvalidEnumArgumentException(type.ToString())
  };
}
