/*
 * Maps one CONFIG_CLOTHES row to protobuf fields 1 to 28: a required int id, four optional ints
 * (angry, lvl, relex, sad) and strings for all the rest. The accessors only store and return
 * values. Reading, writing and default handling are driven by the ProtoMember and DefaultValue
 * attributes, so edits here change only the wire shape. Fields arriving under tags this class
 * lacks are kept aside and written back unchanged.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one clothes (card) row. Each '|' list holds one entry per level, indexed from 0.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_CLOTHES")]
  public class CONFIG_CLOTHES : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// IsRequired forces id onto the wire even at 0, so id = 0 is still written as the two bytes 8
    /// and 0.
    /// </summary>
    private int _id;
    /// <summary>
    /// The wire identifies each member only by its tag number, not by Name. Renaming a property
    /// keeps existing data readable, but changing or reusing a tag does not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// The initializer must stay equal to DefaultValue(""). The serializer omits a value equal to
    /// the attribute, and a reader that finds no field keeps this initializer, so if the two
    /// differed an empty value would not round-trip.
    /// </summary>
    private string _acter = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"acter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string acter
    {
      get { return _acter; }
      set { _acter = value; }
    }
    /// <summary>
    /// An int left at 0 is not written at all. Setting angry = 5 costs two bytes: key 24 (tag 3
    /// shifted left three bits, wire type 0), then 5.
    /// </summary>
    private int _angry = default(int);
    /// <summary>
    /// TwosComplement writes the int as a plain varint without zig-zag encoding, so a negative
    /// value such as -1 always takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"angry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int angry
    {
      get { return _angry; }
      set { _angry = value; }
    }
    /// <summary>
    /// Strings go out as UTF-8 with a length prefix. For example, atks = "abc" becomes key 34 (4
    /// &lt;&lt; 3 | 2), then length 3, then the three bytes.
    /// </summary>
    private string _atks = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"atks", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string atks
    {
      get { return _atks; }
      set { _atks = value; }
    }
    /// <summary>
    /// The value is held as one opaque string; nothing here splits it, parses numbers or checks its
    /// format on set or on read.
    /// </summary>
    private string _baoji = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"baoji", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string baoji
    {
      get { return _baoji; }
      set { _baoji = value; }
    }
    private string _buffs = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"buffs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string buffs
    {
      get { return _buffs; }
      set { _buffs = value; }
    }
    private string _fangyu = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"fangyu", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string fangyu
    {
      get { return _fangyu; }
      set { _fangyu = value; }
    }
    private string _girlid = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"girlid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string girlid
    {
      get { return _girlid; }
      set { _girlid = value; }
    }
    private string _head = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"head", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string head
    {
      get { return _head; }
      set { _head = value; }
    }
    private string _hps = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"hps", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string hps
    {
      get { return _hps; }
      set { _hps = value; }
    }
    private string _iconteam = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"iconteam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string iconteam
    {
      get { return _iconteam; }
      set { _iconteam = value; }
    }
    private string _leadera = "";
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"leadera", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string leadera
    {
      get { return _leadera; }
      set { _leadera = value; }
    }
    private string _leaderdes = "";
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"leaderdes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string leaderdes
    {
      get { return _leaderdes; }
      set { _leaderdes = value; }
    }
    private string _leaderid = "";
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"leaderid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string leaderid
    {
      get { return _leaderid; }
      set { _leaderid = value; }
    }
    private string _leadernum = "";
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"leadernum", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string leadernum
    {
      get { return _leadernum; }
      set { _leadernum = value; }
    }
    /// <summary>
    /// From tag 16 on, the field key no longer fits in one byte. lvl's key is 16 &lt;&lt; 3 = 128,
    /// which needs a two-byte varint, so lvl = 1 takes three bytes.
    /// </summary>
    private int _lvl = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"lvl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int lvl
    {
      get { return _lvl; }
      set { _lvl = value; }
    }
    private string _mingzhong = "";
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"mingzhong", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string mingzhong
    {
      get { return _mingzhong; }
      set { _mingzhong = value; }
    }
    private string _names = "";
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"names", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string names
    {
      get { return _names; }
      set { _names = value; }
    }
    /// <summary>
    /// Like angry, relex and sad default to 0 and are skipped when 0, so a row that sets none of
    /// them carries no bytes for them.
    /// </summary>
    private int _relex = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"relex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int relex
    {
      get { return _relex; }
      set { _relex = value; }
    }
    private int _sad = default(int);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"sad", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [ST::DefaultValue(default(int))]
    public int sad
    {
      get { return _sad; }
      set { _sad = value; }
    }
    private string _shanbi = "";
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"shanbi", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string shanbi
    {
      get { return _shanbi; }
      set { _shanbi = value; }
    }
    private string _skill1s = "";
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"skill1s", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string skill1s
    {
      get { return _skill1s; }
      set { _skill1s = value; }
    }
    private string _skill2s = "";
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"skill2s", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string skill2s
    {
      get { return _skill2s; }
      set { _skill2s = value; }
    }
    private string _skillnames = "";
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"skillnames", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string skillnames
    {
      get { return _skillnames; }
      set { _skillnames = value; }
    }
    private string _skills = "";
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string skills
    {
      get { return _skills; }
      set { _skills = value; }
    }
    private string _smallhead = "";
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"smallhead", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string smallhead
    {
      get { return _smallhead; }
      set { _smallhead = value; }
    }
    private string _speeds = "";
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"speeds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string speeds
    {
      get { return _speeds; }
      set { _speeds = value; }
    }
    /// <summary>
    /// Tag 28 is the highest used here. A new member must take a tag not listed in this class, or
    /// old and new data would read one field as another.
    /// </summary>
    private string _type = "";
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Holds fields read under tags this class does not declare, so they survive a read followed by
    /// a write. It stays null until something asks for it with createIfMissing true.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
