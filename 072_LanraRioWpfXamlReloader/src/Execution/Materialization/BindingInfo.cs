/*
 * Pairs a binding with optional resource keys for its converter and source.
 */
using System.Windows.Data;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Execution.Materialization;

internal record BindingInfo(BindingBase Binding, [CanBeNull] object ConverterResourceKey, [CanBeNull] object SourceResourceKey);
