/*
 * Describes one maze log row as a protobuf message: a required id at tag 1 and the optional
 * strings bubble and expression at tags 2 and 3. CONFIG_MAZELOG_ARRAY holds a list of these rows.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one maze log row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_MAZELOG")]
  public class CONFIG_MAZELOG : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Empty values are skipped on write. Otherwise tag 2 is written as key byte 12, a length
    /// varint, then the UTF-8 bytes, so "hi" becomes 12 02 68 69.
    /// </summary>
    private string _bubble = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bubble", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string bubble
    {
      get { return _bubble; }
      set { _bubble = value; }
    }
    private string _expression = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"expression", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string expression
    {
      get { return _expression; }
      set { _expression = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
