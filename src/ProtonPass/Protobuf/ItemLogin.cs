/*
 * Holds a login entry as a protocol buffer message with email, password, TOTP URI and username
 * strings, plus repeated URL strings and nested Passkey messages, and converts it to and from the
 * Google.Protobuf wire format. Parsing goes through Parser or MergeFrom(CodedInputStream), which
 * hand off to InternalMergeFrom to read tags one at a time. Serializing goes through WriteTo into
 * InternalWriteTo, and CalculateSize must skip exactly the fields that writing skips so that
 * length prefixes match. Unrecognized fields are kept in _unknownFields and written back out, so a
 * round trip preserves them. Empty strings count as unset: they are never written, hashed or
 * merged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace PasswordManagerAccess.ProtonPass.Protobuf
{
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ItemLogin : pb::IMessage<ItemLogin>
      , pb::IBufferMessage
  {
    /// <summary>
    /// A tag is the field number shifted left three bits OR'd with wire type 2 for length-delimited
    /// data. Field 1 becomes tag 10 and field 6 becomes tag 50, which are the cases in
    /// InternalMergeFrom.
    /// </summary>
    public const int ItemEmailFieldNumber = 1;

    public const int PasswordFieldNumber = 2;

    public const int UrlsFieldNumber = 3;

    public const int TotpUriFieldNumber = 4;

    public const int PasskeysFieldNumber = 5;

    public const int ItemUsernameFieldNumber = 6;

    /// <summary>
    /// The shared parser's factory builds a fresh, empty ItemLogin for every message it parses.
    /// </summary>
    private static readonly pb::MessageParser<ItemLogin> _parser = new pb::MessageParser<ItemLogin>(() => new ItemLogin());

    #pragma warning disable 414
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in, and every use of it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Scalar strings start empty rather than null, and the setters keep it that way, so size,
    /// write and hash code can call Length without null checks.
    /// </summary>
    private string itemEmail_ = "";

    private string password_ = "";

    private readonly pbc::RepeatedField<string> urls_ = new pbc::RepeatedField<string>();
    /// <summary>
    /// Carries the precomputed tag 26 (field 3, length-delimited), and each URL is written as its
    /// own tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_urls_codec

        = pb::FieldCodec.ForString(26);

    private string totpUri_ = "";

    private readonly pbc::RepeatedField<global::PasswordManagerAccess.ProtonPass.Protobuf.Passkey> passkeys_ = new pbc::RepeatedField<global::PasswordManagerAccess.ProtonPass.Protobuf.Passkey>();
    /// <summary>
    /// Tag 42 is field 5, length-delimited; each Passkey is written as a nested message and read
    /// back with Passkey.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::PasswordManagerAccess.ProtonPass.Protobuf.Passkey> _repeated_passkeys_codec

        = pb::FieldCodec.ForMessage(42, global::PasswordManagerAccess.ProtonPass.Protobuf.Passkey.Parser);

    private string itemUsername_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemLogin() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemLogin(ItemLogin other) : this() {
      // Strings are immutable and can be shared, but both repeated fields are cloned so that
      // adding to or removing from one message's lists leaves the other's unchanged.
      itemEmail_ = other.itemEmail_;
      password_ = other.password_;
      urls_ = other.urls_.Clone();
      totpUri_ = other.totpUri_;
      passkeys_ = other.passkeys_.Clone();
      itemUsername_ = other.itemUsername_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ItemLogin Clone() {
      return new ItemLogin(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ItemEmail {
      get { return itemEmail_; }
      set {
        // Assigning null throws ArgumentNullException; to clear the field, assign an empty string,
        // which also omits it on the wire.
        itemEmail_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Password {
      get { return password_; }
      set {
        password_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Urls {
      // There is no setter, so callers change the list in place, and the readonly field keeps it
      // from ever being null.
      get { return urls_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TotpUri {
      get { return totpUri_; }
      set {
        totpUri_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::PasswordManagerAccess.ProtonPass.Protobuf.Passkey> Passkeys {
      get { return passkeys_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ItemUsername {
      get { return itemUsername_; }
      set {
        itemUsername_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ItemLogin);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ItemLogin other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ItemEmail != other.ItemEmail) return false;
      if (Password != other.Password) return false;
      if(!urls_.Equals(other.urls_)) return false;
      if (TotpUri != other.TotpUri) return false;
      if(!passkeys_.Equals(other.passkeys_)) return false;
      if (ItemUsername != other.ItemUsername) return false;
      // Unknown fields take part in equality, so messages with the same known values but different
      // unrecognized data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Empty strings are left out of the hash, which keeps it consistent with Equals treating
      // empty as the default.
      if (ItemEmail.Length != 0) hash ^= ItemEmail.GetHashCode();
      if (Password.Length != 0) hash ^= Password.GetHashCode();
      hash ^= urls_.GetHashCode();
      if (TotpUri.Length != 0) hash ^= TotpUri.GetHashCode();
      hash ^= passkeys_.GetHashCode();
      if (ItemUsername.Length != 0) hash ^= ItemUsername.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order and only when non-empty, so a message with every
      // field empty and no unknown fields produces zero bytes.
      if (ItemEmail.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ItemEmail);
      }
      if (Password.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Password);
      }
      urls_.WriteTo(ref output, _repeated_urls_codec);
      if (TotpUri.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(TotpUri);
      }
      passkeys_.WriteTo(ref output, _repeated_passkeys_codec);
      if (ItemUsername.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ItemUsername);
      }
      if (_unknownFields != null) {
        // Unknown fields are written last, so data from fields this type does not define survives
        // a parse and re-serialize.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ItemEmail.Length != 0) {
        // One byte covers the tag, since every tag here is below 128 and fits a single varint
        // byte, followed by the length prefix and the UTF-8 bytes; for "abc" that is 1 + 1 + 3 =
        // 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ItemEmail);
      }
      if (Password.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Password);
      }
      size += urls_.CalculateSize(_repeated_urls_codec);
      if (TotpUri.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TotpUri);
      }
      size += passkeys_.CalculateSize(_repeated_passkeys_codec);
      if (ItemUsername.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ItemUsername);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ItemLogin other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // A non-empty source string overwrites this message's value, while an empty one leaves it
      // alone, so merging can never clear a field.
      if (other.ItemEmail.Length != 0) {
        ItemEmail = other.ItemEmail;
      }
      if (other.Password.Length != 0) {
        Password = other.Password;
      }
      // Repeated fields are appended, not replaced: merging a message with two URLs into one with
      // one URL leaves three.
      urls_.Add(other.urls_);
      if (other.TotpUri.Length != 0) {
        TotpUri = other.TotpUri;
      }
      passkeys_.Add(other.passkeys_);
      if (other.ItemUsername.Length != 0) {
        ItemUsername = other.ItemUsername;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not matched below is stored rather than dropped, including a known field
            // number arriving with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same scalar field appears more than once, the last occurrence wins.
            ItemEmail = input.ReadString();
            break;
          }
          case 18: {
            Password = input.ReadString();
            break;
          }
          case 26: {
            // Each occurrence of tag 26 adds one URL, so entries accumulate in stream order.
            urls_.AddEntriesFrom(ref input, _repeated_urls_codec);
            break;
          }
          case 34: {
            TotpUri = input.ReadString();
            break;
          }
          case 42: {
            passkeys_.AddEntriesFrom(ref input, _repeated_passkeys_codec);
            break;
          }
          case 50: {
            ItemUsername = input.ReadString();
            break;
          }
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ItemLogin> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // This message is the message type at index 3 in ItemV1Reflection's file descriptor, so the
      // index must follow the declaration order there.
      get { return global::PasswordManagerAccess.ProtonPass.Protobuf.ItemV1Reflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
  }
}
