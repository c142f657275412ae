/*
 * Parses a XAML fragment with the context's loader and checks that the result is a
 * DependencyObject. It then registers the tree with the origin tracker and stores it in the live
 * tree under Key, where child and init actions fetch it.
 */
using System;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Elements;

using Loading;
using Loading.Interceptors;
using Matching;
using Preprocessing;
using Preprocessing.Transformations;
using Utils;

/// <summary>
/// Loads a fresh subtree from XAML and stores it under its key in the live tree.
/// </summary>
internal record LoadFragmentAction(ElementKey Key, string Xaml) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        // The fragment first passes through a preprocessor that applies StaticToDynamicConverter
        // and then EventHandlerRebinder, which is given the context root.
        var loaded = context.Loader.Load(
            Xaml,
            context.SourceUri,
            context.LocalAssembly,
            null,
            new IXamlLoadInterceptor[]
            {
                new RuntimeXamlPreprocessor(
                    new IXamlTransformation[]
                    {
                        new StaticToDynamicConverter(),
                        new EventHandlerRebinder(context.Root)
                    })
            });

        // A null or non-DependencyObject result throws here, so nothing is stored under Key.
        if (loaded is not DependencyObject element)
        {
            throw new InvalidOperationException(
                $"Fragment loaded as {loaded?.GetType().Name ?? "null"} instead of " +
                $"DependencyObject for {Key}");
        }

        XamlOriginTracker.RegisterTree(element);
        context.Live[Key] = element;
    }
}
