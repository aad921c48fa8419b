/*
 * Same shape as CONFIG_TRAIN_ARRAY but for CONFIG_TREES: a protobuf-net message whose field 1
 * repeats CONFIG_TREES records. It also has an extension slot for fields the contract does not
 * declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace obdelin
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CONFIG_TREES_ARRAY")]
    public class CONFIG_TREES_ARRAY : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Made eagerly, so callers and the serializer share one non-null list. Records read from a
        /// stream are appended to any entries already in it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CONFIG_TREES> _items = new global::System.Collections.Generic.List<CONFIG_TREES>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CONFIG_TREES> items
        {
            get { return _items; }
        }

        /// <summary>
        /// The by-reference field lets protobuf-net store a newly created extension object directly
        /// on this instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
