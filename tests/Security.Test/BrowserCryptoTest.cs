/*
 * Runs the BrowserCrypto example as a Node.js child process and checks what it prints against
 * known key-derivation outputs and protobuf text. Each test passes a command line to Run, which
 * finds the example's entry script in assembly metadata, requires exit code 0 and returns the
 * trimmed stdout. Fallback is the exact line Print writes when NativeCrypto returns null while
 * IsAvailable is true, so matching it shows the module loaded but rejected the input rather than
 * being missing.
 */
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace PasswordManagerAccess.Test;

// Runs the example under Node.js, the JS host of the internal crypto helpers.
public class BrowserCryptoTest
{
    const string Fallback = "NativeCrypto returned null (IsAvailable: True): the caller falls back to managed code";

    static string Run(params string[] args)
    {
        // The script path comes from an assembly-level AssemblyMetadata entry keyed ExampleMain;
        // Single throws if that entry is absent or appears twice.
        var main = typeof(BrowserCryptoTest).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(x => x.Key == "ExampleMain").Value!;
        var start = new ProcessStartInfo("node") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(main);
        foreach (var arg in args)
            start.ArgumentList.Add(arg);

        using var node = Process.Start(start)!;
        // Stderr is drained asynchronously while stdout is read to the end, so a child that fills
        // the stderr pipe cannot stall while the test waits on stdout.
        var errors = node.StandardError.ReadToEndAsync();
        var output = node.StandardOutput.ReadToEnd();
        node.WaitForExit();
        // Both streams go into the failure message, so a usage error (exit 2) or unavailable
        // WebCrypto (exit 1) shows its text in the test output.
        Assert.True(node.ExitCode == 0, $"exit {node.ExitCode}: {output}{errors.Result}");
        return output.Trim();
    }

    [Fact]
    public void WebCrypto_Pbkdf2_matches_rfc_7914_vector()
    {
        Assert.Equal("120fb6cffcf8b32c43e7225256c4f837a86548c92ccc35480805987cb70be17b",
                     Run("webcrypto", "SHA-256", "password", "salt", "1", "32"));
    }

    // Values from Debian's argon2 command, e.g. echo -n password | argon2 somesalt -id -t 2 -k 64 -p 4 -l 32 -r;
    // 1024 KiB makes the module grow its memory.
    [Theory]
    [InlineData("0", "64", "1", "f920d95538648465abeeba6ae06ea532ed26df314aff60150237d8fe116f62cd")]
    [InlineData("1", "1024", "1", "fc0a265b35c6b8ee7a421997137a7dff447cd550f04d4683d7140c906c3e21b4")]
    [InlineData("2", "64", "4", "d5ca7eae4ce6e2269a2dd0362ca3927b49dc0d0e8b344cfadb9e9d499fd5409e")]
    public void NativeCrypto_Argon2_matches_reference(string type, string memoryKiB, string parallelism, string expected)
    {
        Assert.Equal(expected, Run("argon2", type, "password", "somesalt", "2", memoryKiB, parallelism, "32"));
    }

    // RFC 6070 and RFC 7914 vectors, and Python's hashlib.pbkdf2_hmac for SHA-512 with 100 bytes.
    [Theory]
    [InlineData("1", "4096", "20", "4b007901b765489abead49d926f721d065a429c1")]
    [InlineData("256", "4096", "32", "c5e478d59288c841aa530db6845c4c8d962893a001ce4e11a4963873aa98134a")]
    [InlineData("512", "2", "100", "e1d9c16aa681708a45f5c7c4e215ceb66e011a2e9f0040713f18aefdb866d53cf76cab2868a39b9f7840edce4fef5a82be67335c77a6068e04112754f27ccf4e473e311ad827b68945f4e2dddb204c78e40e2495141e411cd272d020640d673cd34aa29f")]
    public void NativeCrypto_Pbkdf2_matches_reference(string hash, string iterations, string bytes, string expected)
    {
        Assert.Equal(expected, Run("pbkdf2", hash, "password", "salt", iterations, bytes));
    }

    [Fact]
    public void NativeCrypto_falls_back_on_refused_arguments()
    {
        // Negative counts never reach the module; an unknown hash and a parallelism of 0 get a
        // non-zero status from it.
        Assert.Equal(Fallback, Run("pbkdf2", "256", "password", "salt", "-1", "32"));
        // Here the negative value is the output length, the last argon2 argument, rather than a
        // count of iterations.
        Assert.Equal(Fallback, Run("argon2", "2", "password", "somesalt", "2", "64", "1", "-32"));
        // 384 is not one of the hash codes the usage text lists (1, 256, 512), so the module
        // reports an unknown hash.
        Assert.Equal(Fallback, Run("pbkdf2", "384", "password", "salt", "1", "32"));
        Assert.Equal(Fallback, Run("argon2", "2", "password", "somesalt", "2", "64", "0", "32"));
    }

    [Fact]
    public void Item_hex_parses_to_json()
    {
        Assert.Equal("""{ "itemEmail": "ann@example.com", "urls": [ "https://a.example" ], "passkeys": [ { } ] }""",
                     Run("login", "0a0f616e6e406578616d706c652e636f6d1a1168747470733a2f2f612e6578616d706c652a040a026964"));
        Assert.Equal("""{ "cardholderName": "Ann", "cardType": 7 }""", Run("card", "0a03416e6e1007"));
    }
}
