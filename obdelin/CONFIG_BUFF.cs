/*
 * Defines the protobuf-net contract for one buff row: a required int id, the optional strings icon
 * and target, and the optional ints time and type. The strings start as "" and the ints as 0, so a
 * row that leaves a field out reads back with that default. TableMgr loads these rows into
 * BuffArray.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one battle buff row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_BUFF")]
  public class CONFIG_BUFF : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _icon = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    private string _target = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string target
    {
      get { return _target; }
      set { _target = value; }
    }
    /// <summary>
    /// The default is 0, so a time of 0 is not written, and a missing time reads as 0; in the data,
    /// 0 and absent cannot be told apart.
    /// </summary>
    private int _time = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int time
    {
      get { return _time; }
      set { _time = value; }
    }
    /// <summary>
    /// Same rule as time: type 0 and a missing type read the same.
    /// </summary>
    private int _type = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
