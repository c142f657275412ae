/*
 * Checks the retry and error paths of CorObjectRoleValue's field read against a fake ICorDebug
 * object. The fake answers each GetFieldValue call with the next HRESULT from a queue. ReadField
 * builds a real role around that fake and reads one field. The test then checks two things for
 * each result sequence: what the read returned or threw, and how many reads the role made.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Interop.WinApi;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Values.ValueRoles;
using Xunit;

// How the CLR debugger's object role reads a field when the runtime answers that its class is not loaded yet.
public sealed class CorObjectRoleTests
{
  /// <summary>
  /// Every invocation switch is off, so the role can only read the field and never runs debuggee
  /// code; 1000 is the evaluation timeout handed through as given.
  /// </summary>
  private sealed record Options(bool AllowTargetInvoke, bool FullInvokesAllowed, bool AllowInvokeWithCrossThreadDependency, int EvaluationTimeout,
    bool TryInterpret = false, bool InterpretAutoProperties = false)
    : IValueFetchOptions;

  /// <summary>
  /// The fake's field read never looks at the class it is passed, so this class's module and token
  /// queries can simply fail with a negative HRESULT.
  /// </summary>
  private sealed class Class : ICorDebugClass
  {
    public int GetModule(out ICorDebugModule module) { module = null; return -1; }
    public int GetToken(out uint token) { token = 0; return -1; }
  }

  /// <summary>
  /// Reports itself as a class and hands out a Class; every other query fails, and the read shown
  /// here needs none of them.
  /// </summary>
  private sealed class ClassType : ICorDebugType
  {
    public int GetType(out CorElementType type) { type = CorElementType.ELEMENT_TYPE_CLASS; return 0; }
    public int GetClass(out ICorDebugClass @class) { @class = new Class(); return 0; }
    public int GetBase(out ICorDebugType @base) { @base = null; return -1; }
    public int GetFirstTypeParameter(out ICorDebugType type) { type = null; return -1; }
    public int EnumerateTypeParameters(out ICorDebugType[] types) { types = null; return -1; }
    public int GetRank(out uint rank) { rank = 0; return -1; }
    public int GetStaticFieldValue(uint fieldDef, ICorDebugFrame frame, out ICorDebugValue value) { value = null; return -1; }
  }

  /// <summary>An object whose field reads answer the given results in turn; a success gives the field's value.</summary>
  private sealed class Object : ICorDebugObjectValue
  {
    /// <summary>
    /// Reads consume the results in the order given, and Queue.Dequeue throws once they run out. So
    /// the number of results passed in caps how many reads the role may make before the test
    /// breaks.
    /// </summary>
    private readonly Queue<HResults> myResults;
    public Object(params HResults[] results) => myResults = new Queue<HResults>(results);
    public int Reads { get; private set; }
    public ICorDebugValue FieldValue { get; } = new Value();
    public int GetType(out CorElementType type) { type = CorElementType.ELEMENT_TYPE_CLASS; return 0; }
    public int GetSize(out uint size) { size = 0; return 0; }
    public int GetAddress(out ulong address) { address = 0; return 0; }
    public int GetClass(out ICorDebugClass @class) { @class = new Class(); return 0; }

    public int GetFieldValue(ICorDebugClass @class, uint fieldDef, out ICorDebugValue value)
    {
      Reads++;
      var result = (int)myResults.Dequeue();
      // In COM a non-negative HRESULT means success, so only then does the read produce
      // FieldValue; on a failure the out value is null.
      value = result >= 0 ? FieldValue : null;
      return result;
    }
  }

  /// <summary>
  /// A four-byte I4, matching its size. The test compares it by reference, so its content never
  /// matters.
  /// </summary>
  private sealed class Value : ICorDebugValue
  {
    public int GetType(out CorElementType type) { type = CorElementType.ELEMENT_TYPE_I4; return 0; }
    public int GetSize(out uint size) { size = 4; return 0; }
    public int GetAddress(out ulong address) { address = 0; return 0; }
  }

  private static ICorValue ReadField(Object @object)
  {
    using var loader = new MetadataLoader();
    // String.Empty from the real core library gives the role a real metadata field to ask for; the
    // fake object ignores which field is read.
    var stringType = loader.LoadFrom(FileSystemPath.Parse(typeof(object).Assembly.Location)).GetTypeInfoFromQualifiedName("System.String", true).ToLite();
    var field = stringType.GetFields().First(x => x.Name == "Empty");
    var reifiedType = new CorReifiedType(stringType, new ClassType(), new CorTypeUniverse(), null, null, null);
    var options = new Options(false, false, false, 1000);
    // The fake object is wrapped in a value reference with no frame, and the role reads through
    // it.
    var role = new CorObjectValueRole(new SimpleValueReference<ICorValue>(SimpleCorValue.Create(@object), null, null), reifiedType, options, null, null);
    return role.GetFieldValue(field);
  }

  [Fact]
  public void FieldOfAClassNotLoadedIsReadAgainOnceAndThenReported()
  {
    var loadedOnRetry = new Object(HResults.CORDBG_E_CLASS_NOT_LOADED, HResults.S_OK);
    // The value from the second read must come back as the very same instance. Two reads means one
    // retry after CORDBG_E_CLASS_NOT_LOADED.
    Assert.Same(loadedOnRetry.FieldValue, ReadField(loadedOnRetry).Value);
    Assert.Equal(2, loadedOnRetry.Reads);

    var neverLoaded = new Object(HResults.E_FAIL, HResults.E_FAIL);
    // Two failures in a row end in a FieldReadException whose message contains "not been loaded";
    // queuing a third result would not change the expected count.
    Assert.Contains("not been loaded", Assert.Throws<FieldReadException>(() => ReadField(neverLoaded)).Message);
    Assert.Equal(2, neverLoaded.Reads);

    var addedByEdit = new Object(HResults.CORDBG_E_ENC_HANGING_FIELD);
    // A field added by Edit and Continue is read once and reported at once, with no retry.
    Assert.Contains("Edit and Continue", Assert.Throws<FieldReadException>(() => ReadField(addedByEdit)).Message);
    Assert.Equal(1, addedByEdit.Reads);
  }
}
