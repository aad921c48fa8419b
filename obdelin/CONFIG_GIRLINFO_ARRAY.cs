/*
 * Carries a whole CONFIG_GIRLINFO table as one message whose single field is the repeated row
 * list.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace obdelin
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CONFIG_GIRLINFO_ARRAY")]
    public class CONFIG_GIRLINFO_ARRAY : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// A reader adds rows to this existing list instead of replacing it, so reading into a
        /// wrapper that already holds rows appends to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CONFIG_GIRLINFO> _items = new global::System.Collections.Generic.List<CONFIG_GIRLINFO>();
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CONFIG_GIRLINFO> items
        {
            get { return _items; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
