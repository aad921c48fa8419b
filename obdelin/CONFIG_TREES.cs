/*
 * Holds one tree configuration record as a protobuf-net contract with a required integer id in
 * field 1 and an optional text field 2, plus an extension object that keeps unrecognized wire
 * fields.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_TREES")]
  public class CONFIG_TREES : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _tree = "";
    /// <summary>
    /// Defaults to empty, which protobuf-net skips on write and restores when the field is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tree", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string tree
    {
      get { return _tree; }
      set { _tree = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
