/*
 * Defines the protobuf-net contract for one building row: a required int id (tag 1) and the
 * optional strings buildskin, desc, iconsize and name (tags 2 to 5), each starting as "". TableMgr
 * loads these rows into BuildArray, and a field left out of the bytes keeps its empty default.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one building row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_BUILD")]
  public class CONFIG_BUILD : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _buildskin = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buildskin", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string buildskin
    {
      get { return _buildskin; }
      set { _buildskin = value; }
    }
    private string _desc = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    /// <summary>
    /// iconsize is stored as a string, so any sizes in it have to be parsed by the code that reads
    /// it.
    /// </summary>
    private string _iconsize = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iconsize", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string iconsize
    {
      get { return _iconsize; }
      set { _iconsize = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
