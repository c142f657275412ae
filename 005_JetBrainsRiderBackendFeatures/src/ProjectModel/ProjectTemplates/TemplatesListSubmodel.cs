/*
 * Declares two small data holders: a key pairing an optional dotnet CLI executable path with a
 * project template SDK, and a list pairing template expanders with their platform view.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.FileSystemWatcher;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.model2.Scope;
using JetBrains.Rd;
using JetBrains.Rd.Util;
using JetBrains.Rider.Backend.Platform;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.PersistentMap;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates
{
  /// <summary>
  /// With no Equals override, two keys are equal under default value-type equality when both path
  /// and SDK compare equal.
  /// </summary>
  public struct SourcesKey
  {
    [CanBeNull] public VirtualFileSystemPath DotnetCliExePath { get; }
    public RdProjectTemplateSdk Sdk { get; }

    public SourcesKey([CanBeNull] VirtualFileSystemPath dotnetCliExePath, RdProjectTemplateSdk sdk)
    {
      DotnetCliExePath = dotnetCliExePath;
      Sdk = sdk;
    }
  }


  public class TemplatesList
  {
    /// <summary>
    /// Shared instance whose expander and view collections are both empty.
    /// </summary>
    public static readonly TemplatesList Empty = new TemplatesList(EmptyList<IProjectTemplateExpander>.Instance,
      EmptyList<RdProjectTemplatePlatform>.Instance);


    public readonly IReadOnlyCollection<IProjectTemplateExpander> Expanders;
    public readonly IReadOnlyCollection<RdProjectTemplatePlatform> View;

    /// <summary>
    /// Keeps both collections by reference, without a null check or copy.
    /// </summary>
    public TemplatesList(IReadOnlyCollection<IProjectTemplateExpander> expanders,
      IReadOnlyCollection<RdProjectTemplatePlatform> view)
    {
      Expanders = expanders;
      View = view;
    }
  }
}
