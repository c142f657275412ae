using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Evaluation;
using Xunit;

public class EvaluatorTests
{
  // C# expressions typed in a paused frame are evaluated against the frame's values: its locals,
  // their fields and properties, literals, operators with C#'s numeric promotion, string
  // concatenation, conditions and compound assignment, which writes the local back.
  [Fact]
  public void EvaluatesCSharpExpressionsAgainstTheFramesValues()
  {
    using var session = new TestSession(_ => { });
    var method = TestMethods.Get(nameof(EvaluatorTests), nameof(EvaluatesCSharpExpressionsAgainstTheFramesValues));
    var count = new StrongBox<object>(3);
    session.GetComponent<TestDebuggee>().Locals[method] = new Dictionary<string, StrongBox<object>>
    {
      ["count"] = count,
      ["order"] = new(new EvaluatedOrder())
    };
    var frame = session.GetComponent<TestThreadsManager>().Start(method).CallStack.TopFrame;
    var options = session.EvaluationOptions;
    object Evaluate(string expression) => ((IValue<TestValue>)frame.EvaluateExpression(expression, options)).ValueReference.GetValue(options).Value;

    Assert.Equal(7, Evaluate("count * 2 + 1"));
    Assert.Equal(300, Evaluate("(byte)200 + (byte)100"));
    Assert.Equal("Widget: 5", Evaluate("order.Name + \": \" + order.Price"));
    Assert.Equal(10, Evaluate("order.Total"));
    Assert.Equal(true, Evaluate("order.Price > count && !(count == 4)"));
    Assert.Equal(5, Evaluate("order.Price > count ? order.Price : count"));
    Assert.Equal(7, Evaluate("count += 4"));
    Assert.Equal(7, count.Value);

    // The last evaluation is kept as the frame's result: its value, or the error it ended with.
    var result = session.GetComponent<IEvaluateResultHolder<TestValue>>();
    Assert.Equal(7, result.SuccessEvalResult?.EvalSuccessValue.Value);
    Assert.Null(result.ExceptionEvalResult);

    Assert.Contains("'missing' does not exist", Assert.Throws<EvaluatorException>(() => Evaluate("missing + 1")).Message);
    Assert.IsType<EvaluatorException>(result.ExceptionEvalResult?.EvalException);
    Assert.Null(result.SuccessEvalResult);

    // An evaluated object expands into its members, as the session's children renderers give them.
    var order = (IValue<TestValue>)frame.EvaluateExpression("order", options);
    Assert.Equal(new[] { "Name", "Price", "Quantity", "Total" }, order.GetChildren(options).Select(x => x.SimpleName));
  }
}

public class EvaluatedOrder
{
  public string Name = "Widget";
  public int Price = 5;
  public int Quantity = 2;
  public int Total => Price * Quantity;
}
