/*
 * Maps one CONFIG_MAGICGIRL row to protobuf fields 1 to 15: a required int ID, two optional ints
 * (info and nature) and twelve optional strings. Accessors only store and return values; reading,
 * writing and default handling are left to the serializer through the attributes. Optional members
 * start at their DefaultValue, so unset ones cost no bytes on the wire.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one heroine row. atk, hp and speed hold one comma-separated bonus per affection level.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_MAGICGIRL")]
  public class CONFIG_MAGICGIRL : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The property is spelled ID here while several other contracts use id. Only tag 1 reaches the
    /// wire, so the spelling matters only to code that uses the property.
    /// </summary>
    private int _ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// atk, hp and speed are each a single string. Nothing here splits or checks their contents, so
    /// any text is accepted and written back as given.
    /// </summary>
    private string _atk = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"atk", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string atk
    {
      get { return _atk; }
      set { _atk = value; }
    }
    private string _fette = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fette", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string fette
    {
      get { return _fette; }
      set { _fette = value; }
    }
    private string _fettersname = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fettersname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string fettersname
    {
      get { return _fettersname; }
      set { _fettersname = value; }
    }
    private string _hp = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string hp
    {
      get { return _hp; }
      set { _hp = value; }
    }
    /// <summary>
    /// info is an int, not a string: 0 is not written, and a negative value takes ten bytes because
    /// TwosComplement writes a plain varint.
    /// </summary>
    private int _info = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int info
    {
      get { return _info; }
      set { _info = value; }
    }
    /// <summary>
    /// material1 to material4 sit at consecutive tags 7 to 10 as four independent fields. One can
    /// be set while the others stay empty and off the wire.
    /// </summary>
    private string _material1 = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"material1", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string material1
    {
      get { return _material1; }
      set { _material1 = value; }
    }
    private string _material2 = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"material2", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string material2
    {
      get { return _material2; }
      set { _material2 = value; }
    }
    private string _material3 = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"material3", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string material3
    {
      get { return _material3; }
      set { _material3 = value; }
    }
    private string _material4 = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"material4", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string material4
    {
      get { return _material4; }
      set { _material4 = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _nameicon = "";
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"nameicon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string nameicon
    {
      get { return _nameicon; }
      set { _nameicon = value; }
    }
    /// <summary>
    /// nature, at tag 13, is the other int member. Like info, it reads back as 0 when absent, so
    /// after a round trip 0 and unset cannot be told apart.
    /// </summary>
    private int _nature = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"nature", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int nature
    {
      get { return _nature; }
      set { _nature = value; }
    }
    private string _seiyuu = "";
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"seiyuu", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string seiyuu
    {
      get { return _seiyuu; }
      set { _seiyuu = value; }
    }
    /// <summary>
    /// speed takes tag 15, the last tag whose key fits in one byte (15 &lt;&lt; 3 | 2 = 122). A new
    /// member would need tag 16 or above and a two-byte key.
    /// </summary>
    private string _speed = "";
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"speed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string speed
    {
      get { return _speed; }
      set { _speed = value; }
    }
    /// <summary>
    /// Collects fields under tags other than 1 to 15, so a row that was read and then written keeps
    /// them.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
