/*
 * Derives PBKDF2 keys in a browser-hosted .NET runtime through the WebCrypto subtle API. Pbkdf2
 * imports the password as a raw key, fills a plain JS parameter object, awaits deriveBits and
 * copies the resulting buffer back into a byte array. Availability is checked once by looking for
 * crypto.subtle on the global object, and the result is cached in a Lazy.
 */
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace PasswordManagerAccess.Common;


[SupportedOSPlatform("browser")]
static internal partial class WebCrypto
{
    /// <summary>
    /// Test for the availability of WebCrypto API. The result is cached
    /// after the first test.
    /// </summary>
    public static bool IsAvailable => Available.Value;

    /// <summary>
    /// Calculates PBKDF2 derived key.
    /// </summary>
    public static async Task<byte[]> Pbkdf2(byte[] password, byte[] salt,
        int iterations, int byteCount, string hash)
    {
        // The key is non-extractable and may only be used with deriveBits. Disposing it releases
        // the JS handle.
        using var key = await ImportKey("raw", password, "PBKDF2", false,
            ["deriveBits"]).ConfigureAwait(false);
        using var algorithm = NewObject();
        algorithm.SetProperty("name", "PBKDF2");
        // The hash name is passed through unchanged, so it must be a name WebCrypto accepts.
        algorithm.SetProperty("hash", hash);
        algorithm.SetProperty("salt", salt);
        algorithm.SetProperty("iterations", iterations);
        // deriveBits takes a length in bits, so a byteCount of 32 requests 256 bits.
        using var derivedBits = await DeriveBits(algorithm, key, byteCount * 8).
            ConfigureAwait(false);
        return ToBytes(derivedBits);
    }

    /// <summary>
    /// Tries to locate in JS the availability of WebCrypto API. Results in
    /// setting WebCrypto.Available.
    /// </summary>
    internal static bool IsSubtleThere()
    {
        try
        {
            // https://developer.mozilla.org/en-US/docs/Web/API/Window/crypto
            using var crypto = JSHost.GlobalThis.
                GetPropertyAsJSObject("crypto");
            // A missing crypto object gives null, and comparing null to true yields false.
            return crypto?.HasProperty("subtle") == true;
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Any interop failure except out-of-memory counts as unavailable.
            return false;
        }
    }

    /// <summary>
    /// Converts a buffer to byte array.
    /// </summary>
    internal static byte[] ToBytes(JSObject arrayBuffer)
    {
        using var uint8ArrayClass = JSHost.GlobalThis.
            GetPropertyAsJSObject("Uint8Array");
        // Reflect.construct takes constructor arguments as an array, so this call amounts to new
        // Uint8Array(buffer).
        using var items = ArrayOf(arrayBuffer);
        return Construct(uint8ArrayClass, items);
    }

    /// <summary>
    /// Caches the availability of WebCrypto API.
    /// </summary>
    internal static readonly Lazy<bool> Available = new(IsSubtleThere);

    [JSImport("globalThis.crypto.subtle.importKey")]
    [return: JSMarshalAs<JSType.Promise<JSType.Object>>()]
    internal static partial Task<JSObject> ImportKey(string format,
        [JSMarshalAs<JSType.Array<JSType.Number>>] byte[] keyData,
        string algorithm, bool extractable,
        [JSMarshalAs<JSType.Array<JSType.String>>] string[] keyUsages);

    [JSImport("globalThis.crypto.subtle.deriveBits")]
    [return: JSMarshalAs<JSType.Promise<JSType.Object>>()]
    internal static partial Task<JSObject> DeriveBits(
        JSObject algorithm, JSObject baseKey, int length);

    /// <summary>
    /// Calling Object without new returns a fresh empty object.
    /// </summary>
    [JSImport("globalThis.Object")]
    internal static partial JSObject NewObject();

    [JSImport("globalThis.Array.of")]
    internal static partial JSObject ArrayOf(JSObject item);

    [JSImport("globalThis.Reflect.construct")]
    [return: JSMarshalAs<JSType.Array<JSType.Number>>()]
    internal static partial byte[] Construct(JSObject target,
        JSObject arguments);
}
