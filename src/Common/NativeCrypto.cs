/*
 * Derives Argon2 or PBKDF2 keys by running exported functions of an embedded WebAssembly module
 * through JavaScript interop. The module is compiled once on first use, and each derivation builds
 * a fresh Instance, copies password and salt into its linear memory, reserves an output block,
 * calls the kernel, and copies the result back out. Arguments travel as JavaScript arrays applied
 * to the export through Reflect. Any failure, a negative parameter or a nonzero status yields
 * null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace PasswordManagerAccess.Common;

// Native implementations of the Argon2 and PBKDF2 kernels, loaded from a WebAssembly module embedded
// as a resource. A null result tells the caller to fall back to the managed implementation.
[SupportedOSPlatform("browser")]
internal static partial class NativeCrypto
{
    /// <summary>
    /// First argument passed to pma_argon2, selecting the Argon2 variant.
    /// </summary>
    public const int Argon2d = 0;
    public const int Argon2i = 1;
    public const int Argon2id = 2;

    /// <summary>
    /// Lazy compiles the module only once; LoadModule swallows its own failures, so a null result
    /// is cached and loading is not retried.
    /// </summary>
    internal static readonly Lazy<JSObject?> Module = new(LoadModule);

    /// <summary>
    /// Reading this property triggers the module load if it has not happened yet.
    /// </summary>
    public static bool IsAvailable => Module.Value != null;

    public static byte[]? TryArgon2(int type,
                                    byte[] password, byte[] salt,
                                    int iterations, int memorySize, int parallelism, int byteCount)
    {
        // Negative parameters are rejected before any interop; zero passes this check. The ten
        // array entries must follow the parameter order of the pma_argon2 export.
        return AnyNegative(iterations, memorySize, parallelism, byteCount)
            ? null
            : TryCall("pma_argon2", password, salt, byteCount, (passwordPtr, saltPtr, outputPtr) =>
                      ArrayOf(type,
                              passwordPtr, password.Length,
                              saltPtr, salt.Length,
                              iterations, memorySize, parallelism,
                              outputPtr, byteCount));
    }

    public static byte[]? TryPbkdf2(int hash, byte[] password, byte[] salt, int iterations, int byteCount)
    {
        // Same pattern as TryArgon2, but with eight arguments in the order of the pma_pbkdf2
        // export.
        return AnyNegative(iterations, byteCount)
            ? null
            : TryCall("pma_pbkdf2", password, salt, byteCount, (passwordPtr, saltPtr, outputPtr) =>
                      ArrayOf(hash,
                              passwordPtr, password.Length,
                              saltPtr, salt.Length,
                              iterations, outputPtr, byteCount));
    }

    /// <summary>
    /// Copies the embedded resource into a byte array and passes it as the single constructor
    /// argument of WebAssembly.Module.
    /// </summary>
    internal static JSObject? LoadModule()
    {
        try
        {
            using var stream = typeof(NativeCrypto).Assembly.GetManifestResourceStream(ResourceName);
            if (stream == null)
                return null;

            using var wasm = new MemoryStream();
            stream.CopyTo(wasm);

            using var constructor = GetGlobal("WebAssembly", "Module");
            using var bytes = ArrayOfBytes(wasm.ToArray());
            return Construct(constructor, bytes);
        }
        // Compilation failure is expected on browsers without WebAssembly and falls back to the
        // managed implementation. OutOfMemoryException must still propagate.
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            return null;
        }
    }

    internal static byte[]? TryCall(string function,
                                    byte[] password, byte[] salt, int byteCount,
                                    Func<int, int, int, JSObject> makeArguments)
    {
        try
        {
            // A new instance per call means a fresh linear memory, so the blocks allocated here
            // are never freed individually; the using statement only releases the JavaScript
            // handles.
            using var instance = new Instance(Module.Value!);

            // Pointers are offsets into this instance's memory and mean nothing in any other
            // instance.
            var passwordPtr = instance.CopyIn(password);
            var saltPtr = instance.CopyIn(salt);
            var outputPtr = instance.Alloc(byteCount);

            var status = instance.Call(function, makeArguments(passwordPtr, saltPtr, outputPtr));
            // Only status 0 counts as success; any other status returns null, just like an
            // exception.
            return status == 0 ? instance.CopyOut(outputPtr, byteCount) : null;
        }
        // Runtime failures are treated as unsupported and fall back to managed code; OutOfMemoryException
        // is the only exception we let propagate.
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            return null;
        }
    }

    /// <summary>
    /// AnyNegative(3, -1) returns true; AnyNegative(0, 5) returns false.
    /// </summary>
    internal static bool AnyNegative(params int[] values) => Array.Exists(values, x => x < 0);

    /// <summary>
    /// Owns three JavaScript handles, for the instance, its exports object and its memory export,
    /// which are released together in Dispose.
    /// </summary>
    internal sealed class Instance : IDisposable
    {
        readonly JSObject _instance;
        readonly JSObject _exports;
        readonly JSObject _memory;

        public Instance(JSObject module)
        {
            using var constructor = GetGlobal("WebAssembly", "Instance");
            using var arguments = ArrayOf(module);
            _instance = Construct(constructor, arguments);
            _exports = _instance.GetPropertyAsJSObject("exports")!;
            _memory = _exports.GetPropertyAsJSObject("memory")!;
        }

        /// <summary>
        /// Takes ownership of the arguments array and disposes it after the call, so callers pass a
        /// freshly built array.
        /// </summary>
        public int Call(string name, JSObject arguments)
        {
            using (arguments)
            using (var function = _exports.GetPropertyAsJSObject(name)!)
                return Apply(function, null, arguments);
        }

        /// <summary>
        /// pma_alloc receives the size and its integer result is used as the block's address.
        /// </summary>
        public int Alloc(int size) => Call("pma_alloc", ArrayOf(size));

        public int CopyIn(byte[] bytes)
        {
            var ptr = Alloc(bytes.Length);
            // An empty array still gets an allocation and a pointer, but the copy into memory is
            // skipped.
            if (bytes.Length > 0)
            {
                using var heap = MemoryView();
                SetBytes(heap, bytes, ptr);
            }

            return ptr;
        }

        public byte[] CopyOut(int ptr, int length)
        {
            // Emscripten may grow the WebAssembly memory buffer, so a fresh view of wasm memory is made
            // here rather than reusing a typed array captured before any export call.
            using var heap = MemoryView();
            // slice excludes its end index, so ptr 16 with length 32 returns the bytes at offsets
            // 16 through 47.
            return SliceBytes(heap, ptr, ptr + length);
        }

        public void Dispose()
        {
            _memory.Dispose();
            _exports.Dispose();
            _instance.Dispose();
        }

        /// <summary>
        /// Wraps the memory's buffer as it is at the moment of the call in a new Uint8Array.
        /// </summary>
        internal JSObject MemoryView()
        {
            using var buffer = _memory.GetPropertyAsJSObject("buffer")!;
            using var constructor = JSHost.GlobalThis.GetPropertyAsJSObject("Uint8Array")!;
            using var arguments = ArrayOf(buffer);
            return Construct(constructor, arguments);
        }
    }

    [JSImport("globalThis.Reflect.construct")]
    internal static partial JSObject Construct(JSObject target, JSObject arguments);

    [JSImport("globalThis.Reflect.apply")]
    internal static partial int Apply(JSObject target, JSObject? thisArgument, JSObject arguments);

    /// <summary>
    /// Invoked through call, so the view is used as this and the source bytes are written starting
    /// at offset.
    /// </summary>
    [JSImport("globalThis.Uint8Array.prototype.set.call")]
    internal static partial void SetBytes(JSObject target,
                                          [JSMarshalAs<JSType.Array<JSType.Number>>] byte[] source,
                                          int offset);

    [JSImport("globalThis.Uint8Array.prototype.slice.call")]
    [return: JSMarshalAs<JSType.Array<JSType.Number>>]
    internal static partial byte[] SliceBytes(JSObject target, int start, int end);

    /// <summary>
    /// Each overload fixes the arity of the resulting JavaScript array, which becomes a constructor
    /// or function argument list.
    /// </summary>
    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOf(JSObject item);

    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOfBytes([JSMarshalAs<JSType.Array<JSType.Number>>] byte[] item);

    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOf(int a);

    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOf(int a, int b, int c, int d, int e, int f, int g, int h);

    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOf(int a, int b, int c, int d, int e, int f, int g, int h, int i, int j);

    /// <summary>
    /// For ("WebAssembly", "Module") this resolves globalThis.WebAssembly.Module and disposes the
    /// intermediate handle.
    /// </summary>
    internal static JSObject GetGlobal(string name, string property)
    {
        using var root = JSHost.GlobalThis.GetPropertyAsJSObject(name)!;
        return root.GetPropertyAsJSObject(property)!;
    }

    /// <summary>
    /// Must match the manifest name of the embedded module; if it does not, LoadModule returns null
    /// and callers fall back to managed code.
    /// </summary>
    internal const string ResourceName = "PasswordManagerAccess.crypto.wasm";
}
