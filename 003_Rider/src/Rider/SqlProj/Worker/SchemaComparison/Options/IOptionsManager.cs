/*
 * Fills RD schema-compare options and signals through OptionChanged when an option changes.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Model;

namespace Rider.SqlProj.Worker.SchemaComparison.Options;

internal interface IOptionsManager
{
  ISource<Unit> OptionChanged { get; }

  void FillOptions(RdSchemaCompareOptions options);
}
