using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using JetBrains.Util.Logging;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render.TablePresenters;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Xunit;

public class TablePresenterTests
{
  // A collection is shown as a table: its element type is found through the collection's type
  // proxy, each field of the element is a column (a field hidden by a same-named one of a derived
  // type is told apart by its declaring type), and each row gives one cell per column; a null row
  // gives a stub cell per column.
  [Fact]
  public void RendersACollectionAsATable()
  {
    using var session = new TestSession(_ => { });
    var method = TestMethods.Get(nameof(TablePresenterTests), nameof(RendersACollectionAsATable));
    var rows = new List<TableRow> { new() { Name = "a", Price = "cheap" }, null };
    ((TableRowBase)rows[0]).Price = 1;
    session.GetComponent<TestDebuggee>().Locals[method] = new() { ["rows"] = new(rows) };
    var frame = session.GetComponent<TestThreadsManager>().Start(method).CallStack.TopFrame;
    var options = session.EvaluationOptions;
    var services = session.GetComponent<TestValueServices>();
    var logger = Logger.GetLogger<TablePresenterTests>();
    var collection = (IValueRole<TestValue>)frame.GetLocalVariables2(options).Single().GetPrimaryRole(options);

    var elementType = TablePresentersUtils.GetElementType(frame, collection, out var onlyNonGeneric, out var typeProxyUsed);
    Assert.Equal("TableRow", elementType.FullName);
    Assert.True(typeProxyUsed);
    Assert.False(onlyNonGeneric);

    var columns = TablePresentersUtils.GetOneDimensionCollectionColumnNameType(elementType, frame, options, CancellationToken.None, logger).ToArray();
    Assert.Equal(new[] { new ColumnNameType("Name", "string"), new ColumnNameType("Price (TableRow)", "string"), new ColumnNameType("Price (TableRowBase)", "int") }, columns);

    IValue Row(int index) => new TestLocalReference($"[{index}]", new StrongBox<object>(rows[index]), frame, services).ToValue(services);
    var cells = TablePresentersUtils.GetOneDimensionCollectionCellValues(Row(0), elementType, frame, options, CancellationToken.None, services, logger)
      .Select(cell => ((IValue<TestValue>)cell).ValueReference.GetValue(options).Value);
    Assert.Equal(new object[] { "a", "cheap", 1 }, cells);
    Assert.All(TablePresentersUtils.GetOneDimensionCollectionCellValues(Row(1), elementType, frame, options, CancellationToken.None, services, logger),
      cell => Assert.IsType<NullRowStubValue>(cell));
  }

  // A row type with a debugger display proxy: the cells are read from the row object itself, so
  // the columns are the row's own members, not the proxy's.
  [Fact]
  public void RowTypeWithAProxyIsShownByItsOwnMembers()
  {
    using var session = new TestSession(_ => { });
    var method = TestMethods.Get(nameof(TablePresenterTests), nameof(RowTypeWithAProxyIsShownByItsOwnMembers));
    var rows = new List<ProxiedRow> { new() { Name = "a" } };
    session.GetComponent<TestDebuggee>().Locals[method] = new() { ["rows"] = new(rows) };
    var frame = session.GetComponent<TestThreadsManager>().Start(method).CallStack.TopFrame;
    var options = session.EvaluationOptions;
    var services = session.GetComponent<TestValueServices>();
    var logger = Logger.GetLogger<TablePresenterTests>();
    var collection = (IValueRole<TestValue>)frame.GetLocalVariables2(options).Single().GetPrimaryRole(options);
    var elementType = TablePresentersUtils.GetElementType(frame, collection);

    Assert.Equal(new[] { new ColumnNameType("Name", "string") },
      TablePresentersUtils.GetOneDimensionCollectionColumnNameType(elementType, frame, options, CancellationToken.None, logger));
    var row = new TestLocalReference("[0]", new StrongBox<object>(rows[0]), frame, services).ToValue(services);
    var cells = TablePresentersUtils.GetOneDimensionCollectionCellValues(row, elementType, frame, options, CancellationToken.None, services, logger)
      .Select(cell => ((IValue<TestValue>)cell).ValueReference.GetValue(options).Value);
    Assert.Equal(new object[] { "a" }, cells);
  }
}

public class TableRowBase
{
  public int Price;
}

public class TableRow : TableRowBase
{
  public string Name;
  public new string Price;
}

[System.Diagnostics.DebuggerTypeProxy(typeof(ProxiedRowView))]
public class ProxiedRow
{
  public string Name;
}

public class ProxiedRowView
{
  public ProxiedRowView(ProxiedRow row) { Title = row.Name; }
  public string Title;
}
