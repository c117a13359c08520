/*
 * Defines the protobuf message for a credit card item with six fields, numbered 1 to 6: five
 * strings and one CardType enum. Parsing goes through Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which maps each wire tag to a property setter. Writing goes through WriteTo
 * into InternalWriteTo, and CalculateSize must match the length of that output. Fields holding
 * their default (an empty string or CardTypeUnspecified) are never written, and MergeFrom never
 * copies them. Tags this class does not know are kept in _unknownFields and written back after the
 * known fields.
 */
using System.Diagnostics;
using Google.Protobuf;
using pb = global::Google.Protobuf;

namespace PasswordManagerAccess.ProtonPass.Protobuf
{
   [DebuggerDisplay("{ToString(),nq}")]
   public sealed class ItemCreditCard: global::Google.Protobuf.IMessage<ItemCreditCard>, global::Google.Protobuf.IMessage, global::System.IEquatable<ItemCreditCard>, global::Google.Protobuf.IDeepCloneable<ItemCreditCard>, global::Google.Protobuf.IBufferMessage
   {
      /// <summary>
      /// Keeps fields with unrecognised tags so they survive a read-then-write round trip. It stays
      /// null until one is seen.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static global::Google.Protobuf.MessageParser<ItemCreditCard> Parser { get { return _parser; } }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
         // Taken by position from the generated file descriptor's message list, so it must follow
         // that list's order.
         get { return global::PasswordManagerAccess.ProtonPass.Protobuf.ItemV1Reflection.Descriptor.MessageTypes[5]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
         get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemCreditCard() {
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemCreditCard(ItemCreditCard other) : this() {
         // Strings are immutable, so copying the references is enough here. Only the unknown set
         // gets its own clone.
         cardholderName_ = other.cardholderName_;
         cardType_ = other.cardType_;
         number_ = other.number_;
         verificationNumber_ = other.verificationNumber_;
         expirationDate_ = other.expirationDate_;
         pin_ = other.pin_;
         _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemCreditCard Clone() {
         return new ItemCreditCard(this);
      }

      /// <summary>Field number for the "cardholder_name" field.</summary>
      public const int CardholderNameFieldNumber = 1;
      /// <summary>
      /// Defaults to empty, never null. Size, write, hash and merge all read Length without a null
      /// check, which relies on the setter rejecting null.
      /// </summary>
      private string cardholderName_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string CardholderName {
         get { return cardholderName_; }
         set {
            // CheckNotNull throws ArgumentNullException on null, so an empty string is the only
            // way this field is represented as unset.
            cardholderName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
         }
      }

      /// <summary>Field number for the "card_type" field.</summary>
      public const int CardTypeFieldNumber = 2;
      private global::PasswordManagerAccess.ProtonPass.Protobuf.CardType cardType_ = global::PasswordManagerAccess.ProtonPass.Protobuf.CardType.CardTypeUnspecified;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::PasswordManagerAccess.ProtonPass.Protobuf.CardType CardType {
         get { return cardType_; }
         set {
            // Unlike the string setters there is no check. Any CardType value is accepted,
            // including a cast number the enum does not name, and it is written back as that
            // number.
            cardType_ = value;
         }
      }

      /// <summary>Field number for the "number" field.</summary>
      public const int NumberFieldNumber = 3;
      private string number_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string Number {
         get { return number_; }
         set {
            number_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
         }
      }

      /// <summary>Field number for the "verification_number" field.</summary>
      public const int VerificationNumberFieldNumber = 4;
      private string verificationNumber_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string VerificationNumber {
         get { return verificationNumber_; }
         set {
            verificationNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
         }
      }

      /// <summary>Field number for the "expiration_date" field.</summary>
      public const int ExpirationDateFieldNumber = 5;
      private string expirationDate_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string ExpirationDate {
         get { return expirationDate_; }
         set {
            expirationDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
         }
      }

      /// <summary>Field number for the "pin" field.</summary>
      public const int PinFieldNumber = 6;
      private string pin_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string Pin {
         get { return pin_; }
         set {
            pin_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
         }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
         return Equals(other as ItemCreditCard);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(ItemCreditCard other) {
         if (ReferenceEquals(other, null)) {
            return false;
         }
         if (ReferenceEquals(other, this)) {
            return true;
         }
         // Strings compare by value. The first field that differs returns false before the unknown
         // sets are compared.
         if (CardholderName != other.CardholderName) return false;
         if (CardType != other.CardType) return false;
         if (Number != other.Number) return false;
         if (VerificationNumber != other.VerificationNumber) return false;
         if (ExpirationDate != other.ExpirationDate) return false;
         if (Pin != other.Pin) return false;
         return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
         int hash = 1;
         // Starts at 1 and XORs in only the fields that differ from their default. A card with
         // every field at its default and no unknown fields hashes to 1.
         if (CardholderName.Length != 0) hash ^= CardholderName.GetHashCode();
         if (CardType != global::PasswordManagerAccess.ProtonPass.Protobuf.CardType.CardTypeUnspecified) hash ^= CardType.GetHashCode();
         if (Number.Length != 0) hash ^= Number.GetHashCode();
         if (VerificationNumber.Length != 0) hash ^= VerificationNumber.GetHashCode();
         if (ExpirationDate.Length != 0) hash ^= ExpirationDate.GetHashCode();
         if (Pin.Length != 0) hash ^= Pin.GetHashCode();
         if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
         }
         return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
         return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
         output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
         // Known fields are written in ascending field-number order, and only when not at their
         // default. An all-empty card therefore writes no known-field bytes.
         if (CardholderName.Length != 0) {
            // Each raw tag is the field number shifted left by three, ORed with the wire type. For
            // example, 10 = (1 << 3) | 2 marks a length-delimited string and 16 = (2 << 3) | 0
            // marks a varint enum; 26, 34, 42 and 50 follow the same rule for fields 3 to 6.
            output.WriteRawTag(10);
            output.WriteString(CardholderName);
         }
         if (CardType != global::PasswordManagerAccess.ProtonPass.Protobuf.CardType.CardTypeUnspecified) {
            output.WriteRawTag(16);
            output.WriteEnum((int) CardType);
         }
         if (Number.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Number);
         }
         if (VerificationNumber.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(VerificationNumber);
         }
         if (ExpirationDate.Length != 0) {
            output.WriteRawTag(42);
            output.WriteString(ExpirationDate);
         }
         if (Pin.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(Pin);
         }
         // Unknown fields are written last, after all known fields.
         if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
         }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
         int size = 0;
         if (CardholderName.Length != 0) {
            // Each tag here is below 128, so it fits in one varint byte, hence the 1.
            // ComputeStringSize adds the length prefix and the UTF-8 bytes, so a Pin of "1234"
            // adds 1 + 1 + 4 = 6.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(CardholderName);
         }
         if (CardType != global::PasswordManagerAccess.ProtonPass.Protobuf.CardType.CardTypeUnspecified) {
            // An enum costs the varint size of its number. A CardType with value 1 adds 1 + 1 = 2
            // bytes.
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) CardType);
         }
         if (Number.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Number);
         }
         if (VerificationNumber.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(VerificationNumber);
         }
         if (ExpirationDate.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ExpirationDate);
         }
         if (Pin.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Pin);
         }
         if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
         }
         return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(ItemCreditCard other) {
         if (other == null) {
            return;
         }
         // Only non-default values overwrite. Merging in a card whose Number is empty keeps this
         // card's Number, so a merge can never clear a field back to empty.
         if (other.CardholderName.Length != 0) {
            CardholderName = other.CardholderName;
         }
         if (other.CardType != global::PasswordManagerAccess.ProtonPass.Protobuf.CardType.CardTypeUnspecified) {
            CardType = other.CardType;
         }
         if (other.Number.Length != 0) {
            Number = other.Number;
         }
         if (other.VerificationNumber.Length != 0) {
            VerificationNumber = other.VerificationNumber;
         }
         if (other.ExpirationDate.Length != 0) {
            ExpirationDate = other.ExpirationDate;
         }
         if (other.Pin.Length != 0) {
            Pin = other.Pin;
         }
         // Unknown fields from both messages are combined rather than replaced.
         _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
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
         // ReadTag yields 0 at the end of the input, which ends the loop.
         while ((tag = input.ReadTag()) != 0) {
            // An end-group tag means this message is being read as a group inside another one.
            // Parsing stops here and leaves the tag to the caller.
            if (pb::WireFormat.GetTagWireType(tag) == pb::WireFormat.WireType.EndGroup) {
               return;
            }
            // Tags up to 26 (fields 1 to 3) are handled in this first switch and all larger tags
            // in the second. The continue skips the second switch once this one has handled the
            // tag.
            if (tag <= 26) {
               switch (tag) {
                  default:
                     // A known field number with an unexpected wire type lands here as an unknown
                     // field. For example, tag 18 (field 2 sent as length-delimited) does not
                     // reach CardType.
                     _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                     break;
                  case 10: {
                     // Each setter overwrites any earlier value, so when a tag repeats, its last
                     // occurrence wins.
                     CardholderName = input.ReadString();
                     break;
                  }
                  case 16: {
                     // ReadEnum returns the raw int, which is cast to CardType without checking
                     // that the enum names it.
                     CardType = (global::PasswordManagerAccess.ProtonPass.Protobuf.CardType) input.ReadEnum();
                     break;
                  }
                  case 26: {
                     Number = input.ReadString();
                     break;
                  }
               }
               continue;
            }
            switch (tag) {
               default:
                  // Tags above 26 other than 34, 42 and 50 end up here, including field numbers
                  // this class does not declare.
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                  break;
               case 34: {
                  VerificationNumber = input.ReadString();
                  break;
               }
               case 42: {
                  ExpirationDate = input.ReadString();
                  break;
               }
               case 50: {
                  Pin = input.ReadString();
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Parser builds an empty card through this factory, with all fields at their defaults, and
      /// then merges the input into it.
      /// </summary>
      private static readonly pb::MessageParser<ItemCreditCard> _parser = new pb::MessageParser<ItemCreditCard>(() => new ItemCreditCard());
   }
}
