/*
 * Defines the protobuf-net contract for one face row: a required int id (tag 1) and six optional
 * strings for the eye and mouth parts (tags 2 to 7). Each string starts as "", so a value left out
 * of a row reads as an empty string. TableMgr loads these rows into BrowArray.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one face (eye and mouth) row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_BROW")]
  public class CONFIG_BROW : global::ProtoBuf.IExtensible
  {
    private int _id;
    /// <summary>
    /// IsRequired makes the serializer always write id, even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// The string content is stored exactly as it appears in the table; any format inside it is
    /// parsed by whatever code reads the row.
    /// </summary>
    private string _eye = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"eye", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string eye
    {
      get { return _eye; }
      set { _eye = value; }
    }
    private string _flipe = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"flipe", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flipe
    {
      get { return _flipe; }
      set { _flipe = value; }
    }
    private string _flipm = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"flipm", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string flipm
    {
      get { return _flipm; }
      set { _flipm = value; }
    }
    private string _mouth = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mouth", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string mouth
    {
      get { return _mouth; }
      set { _mouth = value; }
    }
    private string _positione = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"positione", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string positione
    {
      get { return _positione; }
      set { _positione = value; }
    }
    private string _positionm = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"positionm", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string positionm
    {
      get { return _positionm; }
      set { _positionm = value; }
    }
    /// <summary>
    /// Holds unknown fields found while reading; it is created only when the serializer asks for
    /// it.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
