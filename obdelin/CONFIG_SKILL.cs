/*
 * Describes one skill row as a protobuf message: a required int id at tag 1, eleven strings at
 * tags 2 to 12, and two ints, type1 and type2, at tags 13 and 14. All values are carried as they
 * are, with no parsing here, so speed and timenormal are strings and not numbers. Empty strings
 * and zero ints are dropped on write, and unknown tags are kept in extensionObject.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one skill row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_SKILL")]
  public class CONFIG_SKILL : global::ProtoBuf.IExtensible
  {
    private int _id;
    /// <summary>
    /// Required, so id 0 is still written, as 08 00. Any other value is a plain varint, for example
    /// 08 2A for 42.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// A new field must take an unused tag such as 15. Renumbering these would send existing data
    /// into the wrong properties.
    /// </summary>
    private string _bighitsound = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"bighitsound", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string bighitsound
    {
      get { return _bighitsound; }
      set { _bighitsound = value; }
    }
    private string _bigsound = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bigsound", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string bigsound
    {
      get { return _bigsound; }
      set { _bigsound = value; }
    }
    private string _buff = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"buff", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string buff
    {
      get { return _buff; }
      set { _buff = value; }
    }
    private string _flybig = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"flybig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flybig
    {
      get { return _flybig; }
      set { _flybig = value; }
    }
    private string _flynormal = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"flynormal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flynormal
    {
      get { return _flynormal; }
      set { _flynormal = value; }
    }
    private string _flysound = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"flysound", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flysound
    {
      get { return _flysound; }
      set { _flysound = value; }
    }
    private string _hitbig = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hitbig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string hitbig
    {
      get { return _hitbig; }
      set { _hitbig = value; }
    }
    private string _hitnormal = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"hitnormal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string hitnormal
    {
      get { return _hitnormal; }
      set { _hitnormal = value; }
    }
    private string _hitsound = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"hitsound", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string hitsound
    {
      get { return _hitsound; }
      set { _hitsound = value; }
    }
    /// <summary>
    /// speed is wire type 2. Making it numeric would keep tag 11 but change the wire type, so data
    /// already written would no longer read into it.
    /// </summary>
    private string _speed = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"speed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string speed
    {
      get { return _speed; }
      set { _speed = value; }
    }
    private string _timenormal = "";
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"timenormal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string timenormal
    {
      get { return _timenormal; }
      set { _timenormal = value; }
    }
    /// <summary>
    /// type1's key is (13 &lt;&lt; 3) | 0 = 104, the byte 68. A value of 3 encodes as 68 03, and 0
    /// is not written at all.
    /// </summary>
    private int _type1 = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"type1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int type1
    {
      get { return _type1; }
      set { _type1 = value; }
    }
    /// <summary>
    /// Same rules as type1, at tag 14 with key 70. After reading, an absent type2 and an explicit 0
    /// cannot be told apart.
    /// </summary>
    private int _type2 = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"type2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int type2
    {
      get { return _type2; }
      set { _type2 = value; }
    }
    /// <summary>
    /// Filled only by reads that meet unknown tags, or by GetExtensionObject with createIfMissing
    /// true.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
