/*
 * Maps one CONFIG_FIELD row to a required int id at tag 1 and two optional strings, end and picb,
 * at tags 2 and 3.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one maze field row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_FIELD")]
  public class CONFIG_FIELD : global::ProtoBuf.IExtensible
  {
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// end is stored as given. Because an empty string equals its DefaultValue, a row whose end is
    /// "" and a row that never set it serialize to the same bytes.
    /// </summary>
    private string _end = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"end", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string end
    {
      get { return _end; }
      set { _end = value; }
    }
    private string _picb = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"picb", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string picb
    {
      get { return _picb; }
      set { _picb = value; }
    }
    /// <summary>
    /// Collects fields under tags other than 1 to 3, so they are not lost when a row that was read
    /// is written back.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
