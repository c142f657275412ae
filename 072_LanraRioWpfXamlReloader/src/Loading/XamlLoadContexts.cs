/*
 * Immutable records carry the load inputs through an interceptor chain: before loading, after
 * loading with the Result, and on failure with the Exception. Interceptors can return changed
 * copies of them.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Loading;

public record XamlBeforeContext(
    string Xaml,
    Uri SourceUri,
    Assembly LocalAssembly,
    [CanBeNull] object Target);

public record XamlAfterContext(
    string Xaml,
    Uri SourceUri,
    Assembly LocalAssembly,
    [CanBeNull] object Target,
    [CanBeNull] object Result);

public record XamlErrorContext(
    string Xaml,
    Uri SourceUri,
    Assembly LocalAssembly,
    [CanBeNull] object Target,
    Exception Exception);
