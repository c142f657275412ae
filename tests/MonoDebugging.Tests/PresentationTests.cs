/*
 * Checks the metadata-lite formatters on members of the real core library. It covers a closed
 * generic type in C# form, Dictionary's TryGetValue in stack-trace and Mono forms, and
 * MethodSignaturePresentation built from its parts.
 */
using System.Linq;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API.Formatting;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Xunit;

public class PresentationTests
{
  // A method read from a real assembly is presented in C# form, in stack-trace form and as the
  // runtime names it, and a frame's signature prints from its parts.
  [Fact]
  public void PresentsMethodSignatures()
  {
    using var loader = new MetadataLoader();
    var corLib = loader.LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location));
    var dictionary = corLib.GetTypeInfoFromQualifiedName("System.Collections.Generic.Dictionary`2", true);
    var tryGetValue = dictionary.GetMethods().Single(x => x.Name == "TryGetValue").ToLite();

    var keyValuePair = corLib.GetTypeInfoFromQualifiedName("System.Collections.Generic.KeyValuePair`2", true).ToClassType().ToLite();
    // The second type argument is the open KeyValuePair itself, so it prints with its own
    // parameters TKey and TValue. Int32 prints as "int" because type aliases are on.
    var closed = keyValuePair.MakeGenericType(new[] { corLib.GetTypeInfoFromQualifiedName("System.Int32", true).ToLite(), keyValuePair });
    Assert.Equal("System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.KeyValuePair<TKey, TValue>>",
      closed.FormatCSharp(new TypeFormattingOptions { UseTypeAliases = true, FullyQualifiedNames = true }));
    // Stack-trace form keeps the `2 arity suffix and shows a by-ref parameter as "&".
    Assert.Equal("System.Collections.Generic.Dictionary`2.TryGetValue(TKey key, TValue& value)", tryGetValue.FormatAsStackTrace());
    // The Mono form puts the generic parameters in angle brackets, separates type and method with
    // a colon, and lists only parameter types, with commas and no spaces.
    Assert.Equal("System.Collections.Generic.Dictionary`2<TKey, TValue>:TryGetValue (TKey,TValue&)", tryGetValue.FormatMonoCLR());

    // The namespace passed here does not appear in the printed signature.
    var presentation = new MethodSignaturePresentation(new[] { Modifier.Public }, "bool", "Dictionary", "System.Collections.Generic",
      "TryGetValue", "", "TKey key, out TValue value");
    Assert.Equal("public bool Dictionary.TryGetValue(TKey key, out TValue value)", presentation.ToString());
    // With only a method name, the presentation prints the name followed by "()".
    Assert.Equal("Run()", MethodSignaturePresentation.ForMethod("Run").ToString());
  }
}
