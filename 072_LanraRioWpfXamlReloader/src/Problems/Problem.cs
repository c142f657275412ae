/*
 * Immutable record of one problem: a message, an optional exception and an optional context
 * object.
 */
using System;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Problems;

public record Problem(string Message, Exception? Exception = null, object? Context = null);
