/*
 * Defines the protobuf-net contract for one row of the talk actor table: an int ID and a set of
 * string fields read from the config bytes. ID is tag 1 and required. Every other member is an
 * optional string with a tag from 2 to 14 that starts as "", so a row that leaves one out reads
 * back as "" rather than null. The extension object keeps fields the contract does not know, so
 * unknown tags in the bytes are kept instead of dropped.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one talk actor (art, blink, faces and voices) row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_ACTER")]
  public class CONFIG_ACTER : global::ProtoBuf.IExtensible
  {
    private int _ID;
    /// <summary>
    /// TwosComplement writes the int as a plain varint, so a negative ID takes ten bytes on the
    /// wire. IsRequired makes the serializer always write it, even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// The field starts as "", and DefaultValue("") tells protobuf-net that "" is the default. An
    /// empty value is therefore skipped when writing, and a missing one reads as "".
    /// </summary>
    private string _close = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"close", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string close
    {
      get { return _close; }
      set { _close = value; }
    }
    private string _decorations = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"decorations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string decorations
    {
      get { return _decorations; }
      set { _decorations = value; }
    }
    private string _feeldesc = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"feeldesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string feeldesc
    {
      get { return _feeldesc; }
      set { _feeldesc = value; }
    }
    private string _flip = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"flip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flip
    {
      get { return _flip; }
      set { _flip = value; }
    }
    private string _flipf = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"flipf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flipf
    {
      get { return _flipf; }
      set { _flipf = value; }
    }
    private string _open = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"open", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string open
    {
      get { return _open; }
      set { _open = value; }
    }
    private string _position = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string position
    {
      get { return _position; }
      set { _position = value; }
    }
    private string _route = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"route", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string route
    {
      get { return _route; }
      set { _route = value; }
    }
    /// <summary>
    /// vangry through vsad are tags 10 to 14. Tag numbers, not property names, identify fields in
    /// the bytes, so renaming a property keeps existing data readable, while renumbering a tag does
    /// not.
    /// </summary>
    private string _vangry = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"vangry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string vangry
    {
      get { return _vangry; }
      set { _vangry = value; }
    }
    private string _vhappy = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"vhappy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string vhappy
    {
      get { return _vhappy; }
      set { _vhappy = value; }
    }
    private string _vnormal = "";
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"vnormal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string vnormal
    {
      get { return _vnormal; }
      set { _vnormal = value; }
    }
    private string _vrelax = "";
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"vrelax", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string vrelax
    {
      get { return _vrelax; }
      set { _vrelax = value; }
    }
    private string _vsad = "";
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"vsad", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string vsad
    {
      get { return _vsad; }
      set { _vsad = value; }
    }
    /// <summary>
    /// Created only when Extensible.GetExtensionObject is called with createIfMissing true; it
    /// stores fields read from the bytes that have no member here.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// An explicit interface implementation, so it can be reached only through an IExtensible
    /// reference.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
