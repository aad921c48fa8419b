/*
 * Declares a protobuf-net message whose only known field, number 1, is a repeated list of
 * CONFIG_TRAIN records. It keeps an extension object so that fields it does not recognise can be
 * held through protobuf-net's IExtensible support.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace obdelin
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CONFIG_TRAIN_ARRAY")]
    public class CONFIG_TRAIN_ARRAY : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Created up front and readonly, so items is never null. With no setter, the deserializer
        /// has to add records to this same list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CONFIG_TRAIN> _items = new global::System.Collections.Generic.List<CONFIG_TRAIN>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CONFIG_TRAIN> items
        {
            get { return _items; }
        }

        /// <summary>
        /// Hands the backing field to protobuf-net's helper by reference. The helper can create the
        /// extension store when createIfMissing asks for one.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
