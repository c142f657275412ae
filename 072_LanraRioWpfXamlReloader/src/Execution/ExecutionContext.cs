/*
 * Bundles the live element index, root element, local assembly, source URI, loader and problem
 * collection that reload actions receive.
 */
using System.Reflection;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Loading;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Problems;

namespace LanraRio.Wpf.XamlReloader.Execution;

public record ExecutionContext(
    LiveElementIndex Live,
    FrameworkElement Root,
    Assembly LocalAssembly,
    Uri SourceUri,
    IXamlLoader Loader,
    ProblemBag Problems);
