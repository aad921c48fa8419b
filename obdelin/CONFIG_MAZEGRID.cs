/*
 * Describes one maze grid row as a protobuf message. The required id is tag 1, and the five
 * strings and type use tags 2 to 7. Values still at their defaults are left off the wire.
 * CONFIG_MAZEGRID_ARRAY carries a list of these rows, and tags this class does not know survive in
 * extensionObject.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one maze grid event row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_MAZEGRID")]
  public class CONFIG_MAZEGRID : global::ProtoBuf.IExtensible
  {
    private int _id;
    /// <summary>
    /// IsRequired writes id even when it is 0. TwosComplement makes it a plain varint, so id 5 is
    /// the bytes 08 05, while a negative id takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Starting at "" matches DefaultValue. A row with no tag 2 therefore reads back as "" rather
    /// than null, and an empty value is not written.
    /// </summary>
    private string _afterwar = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"afterwar", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string afterwar
    {
      get { return _afterwar; }
      set { _afterwar = value; }
    }
    private string _desc = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    private string _icon = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    private string _locked = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"locked", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string locked
    {
      get { return _locked; }
      set { _locked = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// A 0 is never written, so a missing tag 7 and an explicit 0 read back the same.
    /// </summary>
    private int _type = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Filled only when a read meets unknown tags, or when GetExtensionObject is called with
    /// createIfMissing true.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
