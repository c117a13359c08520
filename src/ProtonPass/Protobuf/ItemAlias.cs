/*
 * Defines a protobuf message class with no declared fields, so every field found on the wire is
 * kept only as an unknown field and is written back as read. Parsing enters through Parser or
 * MergeFrom(CodedInputStream), which passes the stream to InternalMergeFrom. Writing goes through
 * WriteTo into InternalWriteTo, and CalculateSize reports the byte count that writing produces.
 * Equality, hashing, cloning and merging all act on the single _unknownFields set, so two
 * instances are equal exactly when their unknown fields are.
 */
using System.Diagnostics;
using Google.Protobuf;
using pb = global::Google.Protobuf;

namespace PasswordManagerAccess.ProtonPass.Protobuf
{
   [DebuggerDisplay("{ToString(),nq}")]
   public sealed class ItemAlias: global::Google.Protobuf.IMessage<ItemAlias>, global::Google.Protobuf.IMessage, global::System.IEquatable<ItemAlias>, global::Google.Protobuf.IDeepCloneable<ItemAlias>, global::Google.Protobuf.IBufferMessage
   {
      /// <summary>
      /// Holds every field read from the wire, since the message declares none. It stays null until
      /// the first field is read or merged, and each member below checks for that null.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static global::Google.Protobuf.MessageParser<ItemAlias> Parser { get { return _parser; } }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
         // Looked up by position in the generated file descriptor's message list, so this index
         // must match the order of message types there.
         get { return global::PasswordManagerAccess.ProtonPass.Protobuf.ItemV1Reflection.Descriptor.MessageTypes[4]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
         get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemAlias() {
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemAlias(ItemAlias other) : this() {
         // Takes a clone of the unknown set instead of the same reference, so a later merge into
         // one instance does not show up in the other.
         _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ItemAlias Clone() {
         return new ItemAlias(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
         return Equals(other as ItemAlias);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(ItemAlias other) {
         if (ReferenceEquals(other, null)) {
            return false;
         }
         if (ReferenceEquals(other, this)) {
            return true;
         }
         // With no declared fields, equality rests on the unknown sets alone. Two messages whose
         // sets are both null compare equal.
         return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
         // Starts at 1 and XORs in the unknown set's hash only when there is one, so every empty
         // message hashes to 1.
         int hash = 1;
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
         // Hands off to InternalWriteTo through the buffer-based write path.
         output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
         if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
         }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
         // Counts only the unknown fields' bytes, which are the same bytes InternalWriteTo emits.
         // An empty message has size 0.
         int size = 0;
         if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
         }
         return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(ItemAlias other) {
         if (other == null) {
            return;
         }
         // Adds the other message's unknown fields to this one's, creating the set if this one has
         // none yet.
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
            // Parsing stops here and leaves the rest of the input to the caller.
            if (pb::WireFormat.GetTagWireType(tag) == pb::WireFormat.WireType.EndGroup) {
               return;
            }
            // Every other tag, whatever its number, is stored with its value as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
         }
      }

      /// <summary>
      /// Parser builds an empty instance through this factory and then merges the input into it.
      /// </summary>
      private static readonly pb::MessageParser<ItemAlias> _parser = new pb::MessageParser<ItemAlias>(() => new ItemAlias());
   }
}
