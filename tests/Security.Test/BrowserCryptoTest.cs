using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace PasswordManagerAccess.Test;

// Runs the example under Node.js, the JS host of the internal crypto helpers.
public class BrowserCryptoTest
{
    const string Fallback = "NativeCrypto returned null";

    internal static string Run(params string[] args)
    {
        var main = typeof(BrowserCryptoTest).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(x => x.Key == "ExampleMain").Value!;
        var start = new ProcessStartInfo("node") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(main);
        foreach (var arg in args)
            start.ArgumentList.Add(arg);

        using var node = Process.Start(start)!;
        var errors = node.StandardError.ReadToEndAsync();
        var output = node.StandardOutput.ReadToEnd();
        node.WaitForExit();
        Assert.True(node.ExitCode == 0, $"exit {node.ExitCode}: {output}{errors.Result}");
        return output.Trim();
    }

    [Fact]
    public void WebCrypto_Pbkdf2_matches_rfc_7914_vector()
    {
        Assert.Equal("120fb6cffcf8b32c43e7225256c4f837a86548c92ccc35480805987cb70be17b",
                     Run("webcrypto", "SHA-256", "password", "salt", "1", "32"));
    }

    [Fact]
    public void NativeCrypto_negative_count_falls_back()
    {
        Assert.StartsWith(Fallback, Run("pbkdf2", "256", "password", "salt", "-1", "32"));
        Assert.StartsWith(Fallback, Run("argon2", "2", "password", "somesalt", "2", "64", "1", "-32"));
    }

    [Fact]
    public void Item_hex_parses_to_json()
    {
        Assert.Equal("""{ "itemEmail": "ann@example.com", "urls": [ "https://a.example" ], "passkeys": [ { } ] }""",
                     Run("login", "0a0f616e6e406578616d706c652e636f6d1a1168747470733a2f2f612e6578616d706c652a040a026964"));
        Assert.Equal("""{ "cardholderName": "Ann", "cardType": 7 }""", Run("card", "0a03416e6e1007"));
    }
}
