using DPA.Core.Assembler;
using DPA.Core.Processing;
using JetBrains.Util;

namespace DPA.Core.ControllerScope;

// Represent success result from NetExeController
public record struct ProcessResult(
  MediatorSessionId MediatorSessionId,
  CollectorParameters CollectorParameters,
  InterProcessHandle? StreamingFileHandle = null,
  string? DetachEventName = null,
  bool IgnoreProfiling = true,
  bool LimitSnapshot = true);
