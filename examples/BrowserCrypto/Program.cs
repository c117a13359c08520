// Runs the library's jobs in the .NET browser-wasm runtime under Node.js:
// node bin/Debug/net10.0/main.mjs COMMAND ARGS
using System.Text;
using Google.Protobuf;
using PasswordManagerAccess.Common;
using PasswordManagerAccess.ProtonPass.Protobuf;

[assembly: System.Runtime.Versioning.SupportedOSPlatform("browser")]

// Turns command-line passwords and salts into UTF-8 bytes, so any non-ASCII argument reaches the
// key derivation as UTF-8.
static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);

// Prints a result as lowercase hex. A null result prints a fixed message with
// NativeCrypto.IsAvailable and still exits 0, so tests can compare that message like any other
// output.
static int Print(byte[]? result)
{
    Console.WriteLine(result != null
        ? Convert.ToHexStringLower(result)
        : $"NativeCrypto returned null (IsAvailable: {NativeCrypto.IsAvailable}): the caller falls back to managed code");
    return 0;
}

// Prints the parsed message's ToString, the JSON-like text the tests compare;
// Convert.FromHexString throws on odd-length or non-hex input.
static int Parse<T>(MessageParser<T> parser, string hex) where T : IMessage<T>
{
    Console.WriteLine(parser.ParseFrom(Convert.FromHexString(hex)));
    return 0;
}

var a = args;
// Matching the command together with the total argument count means a known command with the wrong
// number of arguments falls through to the usage text and exit code 2.
switch (a.Length > 0 ? a[0] : "", a.Length)
{
    case ("argon2", 8):
        return Print(NativeCrypto.TryArgon2(int.Parse(a[1]), Utf8(a[2]), Utf8(a[3]),
                                            int.Parse(a[4]), int.Parse(a[5]), int.Parse(a[6]), int.Parse(a[7])));
    case ("pbkdf2", 6):
        return Print(NativeCrypto.TryPbkdf2(int.Parse(a[1]), Utf8(a[2]), Utf8(a[3]), int.Parse(a[4]), int.Parse(a[5])));
    case ("webcrypto", 6):
        // Exits 1 instead of printing a fallback, since this command exists only to run WebCrypto.
        if (!WebCrypto.IsAvailable)
        {
            Console.WriteLine("WebCrypto is not available");
            return 1;
        }
        Console.WriteLine(Convert.ToHexStringLower(
            await WebCrypto.Pbkdf2(Utf8(a[2]), Utf8(a[3]), int.Parse(a[4]), int.Parse(a[5]), a[1])));
        return 0;
    case ("login", 2):
        return Parse(ItemLogin.Parser, a[1]);
    case ("alias", 2):
        return Parse(ItemAlias.Parser, a[1]);
    case ("card", 2):
        return Parse(ItemCreditCard.Parser, a[1]);
}

Console.Error.WriteLine("""
    usage: node main.mjs COMMAND ARGS
      argon2 TYPE PASSWORD SALT ITERATIONS MEMORY_KIB PARALLELISM BYTES   TYPE 0 Argon2d, 1 Argon2i, 2 Argon2id
      pbkdf2 HASH PASSWORD SALT ITERATIONS BYTES                          HASH 1 SHA-1, 256 SHA-256, 512 SHA-512
      webcrypto HASH PASSWORD SALT ITERATIONS BYTES                       HASH SHA-1, SHA-256 or SHA-512
      login HEX | alias HEX | card HEX                                    parse an item's protobuf bytes
    """);
return 2;
