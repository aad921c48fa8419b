/*
 * Maps one CONFIG_DORM row to a required int ID at tag 1 and an optional string talk at tag 2,
 * using accessors that only store and return.
 */
namespace obdelin {
  using System;
  using ST = global::System.ComponentModel;
  using global::ProtoBuf;


  /// <summary>
  /// Wire contract for one dormitory greeter row.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CONFIG_DORM")]
  public class CONFIG_DORM : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// ID is always written, even as 0. talk is left off the wire when it equals the empty string
    /// named by its DefaultValue.
    /// </summary>
    private int _ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private string _talk = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"talk", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [ST::DefaultValue("")]
    public string talk
    {
      get { return _talk; }
      set { _talk = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
