using Mono.Debugging.Evaluation;
using Xunit;

public class CompilerNamingTests
{
  // The names the C# compiler gives to closures, state machines and hoisted locals are told apart
  // from user names, and a hoisted local gives back its source name and scope.
  [Fact]
  public void DecodesCompilerGeneratedNames()
  {
    Assert.True(DotNetCompilerNamingUtil.IsGeneratedTypeName("<Main>d__0"));
    Assert.True(DotNetCompilerNamingUtil.IsGeneratedTypeName("<>c__DisplayClass1_0"));
    Assert.False(DotNetCompilerNamingUtil.IsGeneratedTypeName("Program"));
    Assert.True(DotNetCompilerNamingUtil.IsHoistedThisReferenceFieldName("<>4__this"));
    Assert.True(DotNetCompilerNamingUtil.IsClosureReferenceFieldName("CS$<>8__locals1"));
    Assert.False(DotNetCompilerNamingUtil.IsClosureReferenceLocalName(""));

    Assert.True(DotNetCompilerNamingUtil.GetHoistedLocalFieldInfo("<total>5__2", out var name, out var scope));
    Assert.Equal("total", name);
    Assert.Equal(2, scope);
    Assert.False(DotNetCompilerNamingUtil.GetHoistedLocalFieldInfo("total", out _, out _));
  }
}
