/*
 * Gathers values to show alongside disassembly at an offset for the given CPU flags. All results
 * come back through out parameters: the current line number, plus register, memory access and
 * conditional instruction results, each of which may be null.
 */
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger.Disassembly;

public interface IDisassemblyValuesOfInterestProvider
{
  void CollectValues(IFile file, DocumentOffset offset, DisassemblyViewCpuFlags cpuFlags,
    out int currentLineNb,
    out List<CollectDisassemblyViewValuesOfInterestResultRegisters>? registers,
    out List<CollectDisassemblyViewValuesOfInterestResultMemoryAccess>? memoryAccesses,
    out CollectDisassemblyViewValuesOfInterestResultConditionalInstruction? conditionalInstruction);
}
