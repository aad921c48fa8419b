/*
 * Maps one CONFIG_ENTRUST row to protobuf: a required int id at tag 1 and eight optional strings
 * at tags 2 to 9. Every member except id is a string on the wire. Changing any of them to an int
 * would change its wire type from 2 to 0, and data already written under that tag would no longer
 * read back.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one entrust (battle) row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_ENTRUST")]
  public class CONFIG_ENTRUST : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// id is the only required member, so a row with id 0 still carries it as the two bytes 8 and
    /// 0.
    /// </summary>
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// cost uses key 18 (2 &lt;&lt; 3 | 2). An empty string is skipped on write, and an empty
    /// string is what a reader keeps when the field is absent.
    /// </summary>
    private string _cost = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    private string _difficulty = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }
    /// <summary>
    /// elseitem (tag 4) and item (tag 5) are independent fields; either can be set while the other
    /// stays empty and unwritten.
    /// </summary>
    private string _elseitem = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"elseitem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string elseitem
    {
      get { return _elseitem; }
      set { _elseitem = value; }
    }
    private string _item = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string item
    {
      get { return _item; }
      set { _item = value; }
    }
    private string _monster = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"monster", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string monster
    {
      get { return _monster; }
      set { _monster = value; }
    }
    private string _star = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string star
    {
      get { return _star; }
      set { _star = value; }
    }
    private string _talk = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"talk", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string talk
    {
      get { return _talk; }
      set { _talk = value; }
    }
    /// <summary>
    /// Tags 1 to 9 all have one-byte keys, so a string here under 128 bytes costs its length plus
    /// two. For example, time = "30" takes four bytes.
    /// </summary>
    private string _time = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string time
    {
      get { return _time; }
      set { _time = value; }
    }
    /// <summary>
    /// Collects fields under tags other than 1 to 9, so they are kept when a row that was read is
    /// written again.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
