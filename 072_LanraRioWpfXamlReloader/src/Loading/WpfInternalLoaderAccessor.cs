/*
 * Loads XAML through WPF's non-public WpfXamlLoader.Load, which the static constructor finds once
 * by reflection. If the method is not found, IsAvailable is false and Load throws
 * InvalidOperationException instead of trying. Load builds a XAML reader over the string with the
 * WPF schema context. It passes the target as the root instance, so the markup can fill in an
 * existing object. On failure it unwraps the reflection wrapper, so callers see the loader's own
 * exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;
using System.Xml;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Loading;

internal static class WpfInternalLoaderAccessor
{
    private static readonly ILogger ourLogger;

    [CanBeNull]
    private static readonly MethodInfo ourWpfXamlLoaderLoad;

    public static bool IsAvailable => ourWpfXamlLoaderLoad != null;

    static WpfInternalLoaderAccessor()
    {
        // The logger is created before the method is resolved, so the failure paths below can log.
        ourLogger = LoggerProvider.Create(typeof(WpfInternalLoaderAccessor));

        try
        {
            ourWpfXamlLoaderLoad = ResolveLoadMethod();
        }
        catch (Exception ex)
        {
            ourLogger.LogWarning("Failed to initialize WpfXamlLoader via reflection", ex);
        }

        if (!IsAvailable)
        {
            ourLogger.LogWarning("WpfXamlLoader unavailable: XAML loading through WPF internals will not work. Possible cause: WPF internal API changed in this WPF version", null);
        }
    }

    public static object Load(string xaml, Uri sourceUri, Assembly localAssembly, object target = null)
    {
        if (!IsAvailable)
        {
            throw new InvalidOperationException("WpfXamlLoader is unavailable — WPF internal API may have changed");
        }

        // With a RootObjectInstance set, the writer fills in target instead of creating a root. A
        // null target means a new root object is built.
        var writerSettings = new XamlObjectWriterSettings { RootObjectInstance = target };
        var schemaContext = System.Windows.Markup.XamlReader.GetWpfSchemaContext();
        // BaseUri lets relative URIs in the markup resolve against sourceUri. LocalAssembly serves
        // clr-namespace mappings that name no assembly.
        var readerSettings = new XamlXmlReaderSettings { LocalAssembly = localAssembly, BaseUri = sourceUri };

        using var stringReader = new StringReader(xaml);
        using var xmlReader = XmlReader.Create(stringReader);
        using var reader = new XamlXmlReader(xmlReader, schemaContext, readerSettings);

        try
        {
            return ourWpfXamlLoaderLoad.Invoke(null, [reader, null, false, target, writerSettings, sourceUri]);
        }
        catch (TargetInvocationException tie) when (tie.InnerException != null)
        {
            // An ISupportInitialize target still gets EndInit even though the load failed. A
            // failure of EndInit itself is only logged, so the load exception is the one that
            // surfaces.
            TryFinalizeTargetInitialization(target);

            // Rethrows the inner exception with its original stack trace. The following throw is
            // never reached and only satisfies the rule that every path must return or throw.
            ExceptionDispatchInfo.Capture(tie.InnerException).Throw();
            throw;
        }
    }

    private static void TryFinalizeTargetInitialization(object target)
    {
        if (target is not ISupportInitialize supportInitialize)
            return;

        try
        {
            supportInitialize.EndInit();
        }
        catch (Exception ex)
        {
            ourLogger.LogWarning("Failed to finalize target initialization after XAML load error", ex);
        }
    }

    [CanBeNull]
    private static MethodInfo ResolveLoadMethod()
    {
        return typeof(Window).Assembly
            .GetType("System.Windows.Markup.WpfXamlLoader")?
            .GetMethod(
                "Load",
                BindingFlags.Static | BindingFlags.NonPublic,
                null,
                [typeof(System.Xaml.XamlReader), typeof(IXamlObjectWriterFactory), typeof(bool), typeof(object), typeof(XamlObjectWriterSettings), typeof(Uri)],
                null
            );
    }
}
