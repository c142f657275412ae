// Stand-in for the vendor platform's ITodoItem: a TODO item of a file: its range and the GUID of its pattern.
using System;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  public interface ITodoItem
  {
    Guid PatternId { get; }
    TextRange TextRange { get; }
  }
}
