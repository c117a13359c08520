/*
 * Exercises the ItemLogin, ItemAlias and ItemCreditCard protobuf messages through Google.Protobuf:
 * serialize-and-parse round trips, equality, hashing, cloning, merging and ToString's JSON text.
 * SeveralWireTypes carries one field of each common wire type. Any message that doesn't declare
 * those fields must keep them as unknown fields and write them back byte for byte. Other tests
 * check that an unnamed enum number survives, that a known field number with the wrong wire type
 * stays out of the typed property, and that truncated input or a null string throws.
 */
using Google.Protobuf;
using PasswordManagerAccess.ProtonPass.Protobuf;
using Xunit;

namespace PasswordManagerAccess.Test;

public class ItemTest
{
    // Field 1 as a string, field 2 as a varint, field 3 as a fixed64 and field 4 as a fixed32.
    static readonly byte[] SeveralWireTypes =
        [0x0A, 0x02, 0x69, 0x64, 0x10, 0x96, 0x01, 0x19, 1, 2, 3, 4, 5, 6, 7, 8, 0x25, 9, 10, 11, 12];

    [Fact]
    public void Login_round_trips_with_passkey_and_shows_json_names()
    {
        var login = new ItemLogin
        {
            ItemEmail = "ann@example.com",
            ItemUsername = "ann",
            Password = "secret",
            TotpUri = "otpauth://totp/ann?secret=JBSWY3DP",
            Urls = { "https://a.example", "https://b.example" },
            Passkeys = { Passkey.Parser.ParseFrom(SeveralWireTypes) },
        };

        var parsed = ItemLogin.Parser.ParseFrom(login.ToByteArray());

        Assert.Equal(login, parsed);
        // Equal messages must also hash equal, or they would misbehave as dictionary keys.
        Assert.Equal(login.GetHashCode(), parsed.GetHashCode());
        Assert.Equal(SeveralWireTypes, parsed.Passkeys[0].ToByteArray());
        var json = parsed.ToString();
        // Searching for the second URL checks that every repeated element is printed, not only the
        // first.
        foreach (var name in new[] { "itemEmail", "itemUsername", "password", "totpUri", "urls", "passkeys", "https://b.example" })
            Assert.Contains(name, json);
        // Clone is deep: the repeated field is a new list that still compares equal.
        Assert.NotSame(parsed.Urls, parsed.Clone().Urls);
        Assert.Equal(parsed, parsed.Clone());
    }

    [Fact]
    public void Alias_keeps_every_field_byte_for_byte()
    {
        var alias = ItemAlias.Parser.ParseFrom(SeveralWireTypes);

        Assert.Equal(SeveralWireTypes, alias.ToByteArray());
        Assert.Equal(alias, alias.Clone());
        Assert.NotEqual(alias, new ItemAlias());
        // Unknown fields are left out of the JSON text, so it is empty braces even though the
        // alias does not equal a new one.
        Assert.Equal("{ }", alias.ToString());
    }

    [Fact]
    public void CreditCard_round_trips_six_fields_and_unnamed_card_type()
    {
        var card = new ItemCreditCard
        {
            CardholderName = "Ann Smith",
            CardType = (CardType)7,
            Number = "4111111111111111",
            VerificationNumber = "123",
            ExpirationDate = "2030-01",
            Pin = "0000",
        };

        var parsed = ItemCreditCard.Parser.ParseFrom(card.ToByteArray());

        Assert.Equal(card, parsed);
        Assert.Equal((CardType)7, parsed.CardType);
        Assert.Contains("\"cardholderName\": \"Ann Smith\"", parsed.ToString());
        Assert.Equal(card, card.Clone());
    }

    [Fact]
    public void CreditCard_keeps_known_field_number_under_other_wire_type_as_unknown()
    {
        // Field 1 (cardholder_name) as a varint and field 5 (expiration_date) as a fixed32.
        byte[] bytes = [0x08, 0x05, 0x2D, 1, 2, 3, 4];

        var card = ItemCreditCard.Parser.ParseFrom(bytes);

        // Because of the wire-type mismatch, both properties stay at their empty defaults, while
        // the raw fields are kept as unknown fields and written back unchanged.
        Assert.Equal("", card.CardholderName);
        Assert.Equal("", card.ExpirationDate);
        Assert.Equal(bytes, card.ToByteArray());
    }

    [Fact]
    public void MergeFrom_overwrites_with_non_empty_values_and_appends_lists()
    {
        var login = new ItemLogin { ItemEmail = "old@example.com", Password = "keep", Urls = { "https://a.example" } };
        // A scalar is overwritten only when the source's value is non-empty, so Password keeps
        // "keep"; repeated fields append, so the source's URL follows the existing one.
        login.MergeFrom(new ItemLogin { ItemEmail = "new@example.com", Urls = { "https://b.example" } });

        Assert.Equal("new@example.com", login.ItemEmail);
        Assert.Equal("keep", login.Password);
        Assert.Equal(["https://a.example", "https://b.example"], login.Urls);

        var card = new ItemCreditCard { Number = "1", Pin = "9", CardType = (CardType)3 };
        card.MergeFrom(new ItemCreditCard { Number = "2" });

        Assert.Equal(new ItemCreditCard { Number = "2", Pin = "9", CardType = (CardType)3 }, card);

        var alias = new ItemAlias();
        // Unknown fields are merged too, so an empty alias takes on all of the source's bytes.
        alias.MergeFrom(ItemAlias.Parser.ParseFrom(SeveralWireTypes));

        Assert.Equal(SeveralWireTypes, alias.ToByteArray());
    }

    [Fact]
    public void Truncated_bytes_and_null_strings_throw()
    {
        var bytes = new ItemLogin { ItemEmail = "ann@example.com" }.ToByteArray();
        // Dropping three bytes cuts into the 15-byte email string, so its length prefix promises
        // more bytes than remain.
        var truncated = bytes[..^3];

        Assert.Throws<InvalidProtocolBufferException>(() => ItemLogin.Parser.ParseFrom(truncated));
        // Dropping two bytes leaves the final fixed32 field with only two of its four bytes.
        Assert.Throws<InvalidProtocolBufferException>(() => ItemAlias.Parser.ParseFrom(SeveralWireTypes[..^2]));
        Assert.Throws<InvalidProtocolBufferException>(() => ItemCreditCard.Parser.ParseFrom(new ItemCreditCard { Pin = "1234" }.ToByteArray()[..^1]));
        // The string setters reject null with ArgumentNullException instead of storing it.
        Assert.Throws<ArgumentNullException>(() => new ItemLogin { Password = null! });
        Assert.Throws<ArgumentNullException>(() => new ItemCreditCard { Number = null! });
    }
}
