// Stand-in for the vendor platform's metadata reader: the IL body of a method.
using System.Collections.Generic;
using JetBrains.Metadata.IL;

namespace JetBrains.Metadata.Reader.API
{
  public interface IMethodBody
  {
    /// <summary>The body's instructions in order; operands are decoded (see <see cref="Instruction.Operand"/>).</summary>
    IReadOnlyList<Instruction> Instructions { get; }

    /// <summary>The types of the local variables, as the body's signature gives them.</summary>
    IMetadataType[] LocalVariables { get; }

    /// <summary>Whether the locals start zeroed.</summary>
    bool InitLocals { get; }

    /// <summary>The body's exception-handling clauses, inner ones first.</summary>
    IReadOnlyList<IMethodBodyExceptionHandler> ExceptionHandlers { get; }
  }
}
