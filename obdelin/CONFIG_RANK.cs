/*
 * Describes one rank row as a protobuf message: a required id at tag 1 and the optional strings
 * bg, g, numbg and numg at tags 2 to 5. Each string is omitted when empty. CONFIG_RANK_ARRAY holds
 * a list of these rows.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one clothes type advantage row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_RANK")]
  public class CONFIG_RANK : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// CONFIG_NATURE shares this layout but is a separate class. A tag or type change here is not
    /// mirrored there, and it must match the data being read.
    /// </summary>
    private string _bg = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string bg
    {
      get { return _bg; }
      set { _bg = value; }
    }
    private string _g = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"g", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string g
    {
      get { return _g; }
      set { _g = value; }
    }
    private string _numbg = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"numbg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string numbg
    {
      get { return _numbg; }
      set { _numbg = value; }
    }
    private string _numg = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"numg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string numg
    {
      get { return _numg; }
      set { _numg = value; }
    }
    /// <summary>
    /// Keeps unknown tags from a read so that writing the row again preserves them.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
