using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Extensibility;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Core.Impl;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationProviders;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Vcs
{
  public class AssemblyDiffTreeNavigator
  {
    private readonly SolutionFeaturePartsContainer myFeaturePartsContainer;

    public AssemblyDiffTreeNavigator(SolutionFeaturePartsContainer parts)
    {
      myFeaturePartsContainer = parts;
    }

    public RdDiffTypeDescriptor Navigate(TreeModelNode node)
    {
      // Both cookies are undone when the block ends. Every navigation below runs with external
      // sources forced and with a universal compilation context if none was set.
      using (ExternalSourcesForceSourceCookie.Create(PreferredNavigationType.AnyExternalSources))
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        ExplorerNode root;
        AssemblyDiffState diffState;
        IDeclaredElement element, additionalElement;
        // Only these two node kinds are handled. In each branch, element is paired with Location
        // and additionalElement with OldLocation. An envoy that no longer resolves gives null, so
        // that side ends up empty.
        if (node.DataValue is DeclaredElementDiffNodeObsolete declaredElementNode)
        {
          root = declaredElementNode;
          diffState = declaredElementNode.DiffState;
          element = declaredElementNode.Envoy.GetValidDeclaredElement();
          additionalElement = declaredElementNode.AdditionalDiffEnvoy?.GetValidDeclaredElement();
        }
        else if (node.DataValue is TopLevelEntryPointDiffNodeObsolete entryPointNode)
        {
          root = entryPointNode;
          diffState = entryPointNode.DiffState;
          element = entryPointNode.ProgramTypeEnvoy.GetValidDeclaredElement();
          additionalElement = entryPointNode.AdditionalDiffProgramTypeEnvoy?.GetValidDeclaredElement();
        }
        else
          return null;

        // Without the assembly file node there are no locations to title the two sides, so no
        // descriptor is returned.
        if (!(root.TryGetAssemblyFileNode() is IAssemblyFileDiffNodeObsolete assemblyFileNode))
          return null;

        switch (diffState)
        {
          case AssemblyDiffState.Added:
            var added = NavigateToNode(element, assemblyFileNode.Location.ToString());
            RdDiffDecompiledTypeDescriptor removed = null;
            // For an added member whose parent existed before, the old version of the parent is
            // shown on the left, so that side is not blank. Otherwise the left side stays null.
            if (element is ITypeMember)
            {
              if (root.Parent is DeclaredElementDiffNodeObsolete parentNode &&
                  parentNode.DiffState != AssemblyDiffState.Added)
              {
                additionalElement = parentNode.AdditionalDiffEnvoy?.GetValidDeclaredElement();
                removed = NavigateToNode(additionalElement, assemblyFileNode.OldLocation.ToString());
              }
            }

            return new RdDiffTypeDescriptor(removed, added);
          case AssemblyDiffState.Removed:
            var removed1 = NavigateToNode(element, assemblyFileNode.OldLocation.ToString());
            RdDiffDecompiledTypeDescriptor added1 = null;
            // This mirrors the added case. For a removed member whose parent still exists, the
            // parent's current declaration fills the right side.
            if (element is ITypeMember)
            {
              if (root.Parent is DeclaredElementDiffNodeObsolete parentNode &&
                  parentNode.DiffState != AssemblyDiffState.Removed)
              {
                additionalElement = parentNode.Envoy.GetValidDeclaredElement();
                added1 = NavigateToNode(additionalElement, assemblyFileNode.Location.ToString());
              }
            }

            return new RdDiffTypeDescriptor(removed1, added1);
          case AssemblyDiffState.Equal:
          case AssemblyDiffState.Modified:
            // Equal and modified nodes show both versions. If the old element is missing, only the
            // left side is null.
            var after = NavigateToNode(element, assemblyFileNode.Location.ToString());
            var before = NavigateToNode(additionalElement, assemblyFileNode.OldLocation.ToString());
            return new RdDiffTypeDescriptor(before, after);
        }

        // Any other diff state produces no descriptor.
        return null;
      }
    }

    private RdDiffDecompiledTypeDescriptor NavigateToNode(IDeclaredElement target, string contentTitle)
    {
      if (!(target is ICompiledElement currentElement))
        return null;

      // Single throws unless the providers return exactly one point in total. A single point that
      // is not file-based gives null.
      var currentCompiledElementNavigationNavigationPoint =
        CreateNavigationPoints
          <IDefaultCompiledElementNavigationProvider, ICompiledElement>(currentElement)
        .Single() as FileSystemPathNavigationPoint;
      if (currentCompiledElementNavigationNavigationPoint == null)
        return null;

      using (var stream = currentCompiledElementNavigationNavigationPoint.File.OpenFileForReading())
      {
        var decompiledText = new System.IO.StreamReader(stream).ReadToEnd();
        var startOffsetNavigationPoint = currentCompiledElementNavigationNavigationPoint.TextRange.StartOffset;
        return new RdDiffDecompiledTypeDescriptor(contentTitle, decompiledText,
          CalculateNavigationLine(decompiledText, startOffsetNavigationPoint));
      }
    }

    /// <summary>
    /// Providers that are applicable to the target are collected first, and those overridden by
    /// other providers are dropped. The remaining providers' points are concatenated, and a
    /// provider that returns null adds nothing.
    /// </summary>
    private IEnumerable<INavigationPoint> CreateNavigationPoints<TNavigationProvider, TNavigationData>(TNavigationData target) where TNavigationProvider : class, INavigationProvider<TNavigationData>
    {
      var applicableProviders = myFeaturePartsContainer.GetFeatureParts<TNavigationProvider>(provider => provider.IsApplicable(target)).ToList();
      var providers = applicableProviders.FilterOverriddenComponents().AsList<TNavigationProvider>();
      var navigationPointList = new List<INavigationPoint>();
      foreach (var navigationProvider in providers)
      {
        var navigationPoints = navigationProvider.CreateNavigationPoints(target);
        if (navigationPoints != null)
          navigationPointList.AddRange(navigationPoints);
      }

      return navigationPointList;
    }

    private int CalculateNavigationLine(string decompiledText, int offset)
    {
      // The line is zero-based: it is the count of line feeds before offset. For example, the text
      // "a\nb\nc" with offset 4 gives 2. An offset past the end counts every line feed, and a
      // negative offset gives 0.
      return decompiledText.Take(offset).Count(c => c == '\n');
    }
  }
}
