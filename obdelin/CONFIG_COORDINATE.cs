/*
 * Maps one CONFIG_COORDINATE row to two protobuf fields: a required int ID at tag 1 and an
 * optional string offset at tag 2.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one skill spawn offset row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_COORDINATE")]
  public class CONFIG_COORDINATE : global::ProtoBuf.IExtensible
  {
    private int _ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// offset is kept as one string with no format check. An empty offset is omitted on the wire
    /// and reads back as the empty initializer.
    /// </summary>
    private string _offset = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"offset", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string offset
    {
      get { return _offset; }
      set { _offset = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
