// Stand-in for the vendor platform's InstructionSetSupport: which instruction sets the processor
// offers to this process.
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;

namespace JetBrains.Util.Crossgen
{
  public sealed class InstructionSetSupport
  {
    public bool Aes, Avx, Avx2, AvxVnni, Bmi1, Bmi2, Fma, Lzcnt, Pclmulqdq, Popcnt, Sse, Sse2, Sse3, Sse41, Sse42, Ssse3;
    public bool AdvSimd, Crc32, Dp, Rdm, Sha1, Sha256;

    public static InstructionSetSupport Current() => new InstructionSetSupport
    {
      Aes = System.Runtime.Intrinsics.X86.Aes.IsSupported,
      Avx = System.Runtime.Intrinsics.X86.Avx.IsSupported,
      Avx2 = System.Runtime.Intrinsics.X86.Avx2.IsSupported,
      AvxVnni = System.Runtime.Intrinsics.X86.AvxVnni.IsSupported,
      Bmi1 = System.Runtime.Intrinsics.X86.Bmi1.IsSupported,
      Bmi2 = System.Runtime.Intrinsics.X86.Bmi2.IsSupported,
      Fma = System.Runtime.Intrinsics.X86.Fma.IsSupported,
      Lzcnt = System.Runtime.Intrinsics.X86.Lzcnt.IsSupported,
      Pclmulqdq = System.Runtime.Intrinsics.X86.Pclmulqdq.IsSupported,
      Popcnt = System.Runtime.Intrinsics.X86.Popcnt.IsSupported,
      Sse = System.Runtime.Intrinsics.X86.Sse.IsSupported,
      Sse2 = System.Runtime.Intrinsics.X86.Sse2.IsSupported,
      Sse3 = System.Runtime.Intrinsics.X86.Sse3.IsSupported,
      Sse41 = System.Runtime.Intrinsics.X86.Sse41.IsSupported,
      Sse42 = System.Runtime.Intrinsics.X86.Sse42.IsSupported,
      Ssse3 = System.Runtime.Intrinsics.X86.Ssse3.IsSupported,
      AdvSimd = System.Runtime.Intrinsics.Arm.AdvSimd.IsSupported,
      Crc32 = System.Runtime.Intrinsics.Arm.Crc32.IsSupported,
      Dp = System.Runtime.Intrinsics.Arm.Dp.IsSupported,
      Rdm = System.Runtime.Intrinsics.Arm.Rdm.IsSupported,
      Sha1 = System.Runtime.Intrinsics.Arm.Sha1.IsSupported,
      Sha256 = System.Runtime.Intrinsics.Arm.Sha256.IsSupported
    };
  }
}
