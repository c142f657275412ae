using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Model;

namespace Rider.Sqlproj.Worker.Model.Commands;

/// <summary>
/// Represents an interface that defines a command that can be executed on a <see cref="TSqlModel"/>.
/// </summary>
internal interface ISqlModelCommand
{
  Lifetime Lifetime { get; }

  /// <summary>
  /// The model is passed by ref, so a command may replace the whole TSqlModel instance as well as
  /// change it.
  /// </summary>
  void Execute(ref TSqlModel model);
}
