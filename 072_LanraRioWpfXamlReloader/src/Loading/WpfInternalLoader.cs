/*
 * Runs a XAML string through an ordered chain of interceptors around the reflective WPF loader.
 * Each Before may replace the load inputs in turn, and the final inputs drive the load. Each After
 * may then replace the result, in the same order. If a Before or the load throws, OnError goes
 * only to interceptors whose Before completed, and then the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Loading.Interceptors;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Loading;

internal sealed class WpfInternalLoader : IXamlLoader
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<WpfInternalLoader>();
    private readonly IXamlLoadInterceptor[] myDefaultInterceptors;

    public WpfInternalLoader([CanBeNull] IEnumerable<IXamlLoadInterceptor> defaultInterceptors = null)
    {
        // A null argument gives a default chain of one MergedDictionaryUriPropagator. An empty
        // sequence gives no defaults at all.
        myDefaultInterceptors = defaultInterceptors?.ToArray()
        ?? [
            new MergedDictionaryUriPropagator()
        ];
    }

    public object Load(string xaml, Uri sourceUri, Assembly localAssembly, object target = null, params IXamlLoadInterceptor[] interceptors)
    {
        // Defaults run first, then the per-call interceptors.
        var allInterceptors = myDefaultInterceptors
            .Concat(interceptors)
            .ToArray();

        var processed = new Stack<IXamlLoadInterceptor>();
        var beforeContext = new XamlBeforeContext(xaml, sourceUri, localAssembly, target);

        object result;
        try
        {
            foreach (var interceptor in allInterceptors)
            {
                beforeContext = interceptor.Before(beforeContext);
                // An interceptor is pushed only after its Before returns, so one whose own Before
                // threw is not sent OnError.
                processed.Push(interceptor);
            }

            result = WpfInternalLoaderAccessor.Load(
                beforeContext.Xaml,
                beforeContext.SourceUri,
                beforeContext.LocalAssembly,
                beforeContext.Target);
        }
        catch (Exception ex)
        {
            var errorContext = new XamlErrorContext(beforeContext.Xaml, beforeContext.SourceUri, beforeContext.LocalAssembly, beforeContext.Target, ex);
            // A Stack enumerates newest first, so OnError runs in the reverse of the Before order.
            // An OnError that throws is logged, and the rest still run.
            foreach (var interceptor in processed)
            {
                try
                {
                    interceptor.OnError(errorContext);
                }
                catch (Exception e)
                {
                    ourLogger.LogError($"Interceptor {interceptor.GetType().Name} failed during error handling", e);
                }
            }
            throw;
        }

        var afterContext = new XamlAfterContext(beforeContext.Xaml, beforeContext.SourceUri, beforeContext.LocalAssembly, beforeContext.Target, result);
        foreach (var interceptor in allInterceptors)
        {
            afterContext = interceptor.After(afterContext);
        }

        return afterContext.Result;
    }
}
