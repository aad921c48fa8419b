/*
 * Holds one training configuration record as a protobuf-net contract: a required integer id and
 * five optional text fields, each serialized under a fixed field number, with unrecognized wire
 * fields kept in an extension object.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_TRAIN")]
  public class CONFIG_TRAIN : global::ProtoBuf.IExtensible
  {
    private int _id;
    /// <summary>
    /// Field 1 is required and written as a plain varint, so an id of 5 takes one byte while a
    /// negative id such as -1 takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _info = "";
    /// <summary>
    /// Empty string is both the initial value and the declared default, so protobuf-net omits this
    /// field on write when it is empty and leaves it empty when absent on read; fields 3 to 6
    /// behave the same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string info
    {
      get { return _info; }
      set { _info = value; }
    }
    private string _maxlv = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxlv", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string maxlv
    {
      get { return _maxlv; }
      set { _maxlv = value; }
    }
    private string _stargrow = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"stargrow", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string stargrow
    {
      get { return _stargrow; }
      set { _stargrow = value; }
    }
    private string _starlv = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"starlv", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string starlv
    {
      get { return _starlv; }
      set { _starlv = value; }
    }
    private string _train = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"train", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string train
    {
      get { return _train; }
      set { _train = value; }
    }
    /// <summary>
    /// Keeps fields the reader could not map to a member so they survive a read-then-write; the
    /// helper creates it only when createIfMissing is true.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
