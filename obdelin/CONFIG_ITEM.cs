/*
 * Maps one CONFIG_ITEM row to protobuf: a required int id at tag 1 and six optional strings at
 * tags 2 to 7, each stored and returned unchanged.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one item row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_ITEM")]
  public class CONFIG_ITEM : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _desc = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    private string _icon = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    /// <summary>
    /// iconteam also appears in CONFIG_CLOTHES, at tag 11 there but tag 4 here. Tags belong to each
    /// contract, so a shared name implies no shared tag.
    /// </summary>
    private string _iconteam = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iconteam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string iconteam
    {
      get { return _iconteam; }
      set { _iconteam = value; }
    }
    /// <summary>
    /// lvl is a string here (wire type 2), while CONFIG_CLOTHES declares lvl as an int. The two
    /// share only a name, and their values do not convert between the contracts.
    /// </summary>
    private string _lvl = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _star = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string star
    {
      get { return _star; }
      set { _star = value; }
    }
    /// <summary>
    /// Keeps fields read under tags this class does not declare, so they are written back with the
    /// row. It stays null until requested with createIfMissing true.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
