/*
 * Answers the protocol's instruction-set request with flags for the CPU features the current
 * machine supports. The constructor registers a handler on model.InstructionSet that returns the
 * lazily computed ourInstructionSet. GetInstructionSet walks ourIsSupportedMapping and ORs in each
 * flag whose predicate holds for InstructionSetSupport.Current(). AssertAllInstructionsPresented
 * is compiled in only when JET_MODE_ASSERT is defined, and it throws if any enum member has no
 * mapping entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util.Crossgen;

namespace JetBrains.Rider.Backend.Features.Components
{
  [ShellComponent]
  public class RiderSystemInfoHost
  {
    public RiderSystemInfoHost(SystemInfoModel model)
    {
      model.InstructionSet.Set((lifetime, _) =>
      {
        // The coverage check runs on every request, before the value is returned.
        AssertAllInstructionsPresented();
        // The flags are computed once per process and returned as an already completed task.
        return RdTask<InstructionSet>.Successful(ourInstructionSet.Value);
      });
    }

      
    private static InstructionSet GetInstructionSet()
    {
      // Starts with no flags, so a CPU with none of the mapped features reports an empty set.
      InstructionSet result = default;
      var set = InstructionSetSupport.Current();
      foreach (var (instructionSet, isSupported) in ourIsSupportedMapping)
      {
        if (isSupported(set))
        {
          // For example, if only Sse and Sse2 report true, the result is x86x64_SSE | x86x64_SSE2.
          // The order of the table entries does not change the result.
          result |= instructionSet;
        }
      }
      return result;
    }
      
    [System.Diagnostics.Conditional("JET_MODE_ASSERT")]
    public static void AssertAllInstructionsPresented()
    {
      // Comparing the two as sets ignores order and duplicates, so a mapping entry listed twice
      // does not fail the check.
      var values = Enum.GetValues(typeof(InstructionSet)).Cast<InstructionSet>().ToHashSet();
      var mappingValues = ourIsSupportedMapping.Select(x => x.Key).ToHashSet();
      if (!values.SetEquals(mappingValues))
        throw new Exception("Missing enum values: " + string.Join(", ", values.Except(mappingValues)));
    }
    
    /// <summary>
    /// Static fields initialize in textual order and this field comes before the mapping table.
    /// That is fine because Lazy runs GetInstructionSet only on the first Value access, after the
    /// table is set.
    /// </summary>
    private static Lazy<InstructionSet> ourInstructionSet = new(GetInstructionSet);
      
    /// <summary>
    /// Every InstructionSet member needs an entry here. Otherwise the assert build throws, and
    /// other builds silently leave that flag out.
    /// </summary>
    private static readonly KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>[] ourIsSupportedMapping = new[]
    {
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_AES, set => set.Aes),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_AVX, set => set.Avx),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_AVX2, set => set.Avx2),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_AVXVNNI, set => set.AvxVnni),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_BMI1, set => set.Bmi1),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_BMI2, set => set.Bmi2),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_FMA, set => set.Fma),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_LZCNT, set => set.Lzcnt),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_PCLMULQDQ, set => set.Pclmulqdq),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_POPCNT, set => set.Popcnt),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSE, set => set.Sse),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSE2, set => set.Sse2),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSE3, set => set.Sse3),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSE41, set => set.Sse41),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSE42, set => set.Sse42),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.x86x64_SSSE3, set => set.Ssse3),
      
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_AdvSimd, set => set.AdvSimd),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_Crc32, set => set.Crc32),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_Dp, set => set.Dp),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_Rdm, set => set.Rdm),                      
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_Sha1, set => set.Sha1),
      new KeyValuePair<InstructionSet, Func<InstructionSetSupport, bool>>(InstructionSet.ARM64_Sha256, set => set.Sha256),
    };
  }
}
