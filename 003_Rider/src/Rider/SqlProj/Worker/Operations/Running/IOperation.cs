using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Worker.Operations.Running;

public interface IOperation<T>
{
  /// <summary>
  /// Operation name
  /// </summary>
  string Name { get; }
  
  /// <summary>
  /// Operation life time
  /// </summary>
  Lifetime Lifetime { get; }
   
  /// <summary>
  /// Executes the operation. Should be created for each request.
  /// </summary>
  /// <param name="context">Operations execution context.</param>
  /// <returns>A task representing the asynchronous operation. The task result contains the result of the operation.</returns>
  Task<T> Execute(IOperationContext context);
}
