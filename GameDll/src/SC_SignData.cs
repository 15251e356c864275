/*
 * Packet 795 with two bytes, charge and buqianNum, followed by a list of SignOneData entries sent
 * as a uint count and its items. charge comes first on the wire although buqianNum is declared
 * first, and Deserialize appends one new SignOneData per count read.
 */
using System.Collections.Generic;

internal class SC_SignData : ISerializePacket
{
    internal byte buqianNum;
    internal byte charge;
    internal List<SignOneData> list = new List<SignOneData>();

    internal SC_SignData()
      : base(795)
    {
    }

    internal SC_SignData(GaldevioPacket r)
      : base(795)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(charge);
      w.Write(buqianNum);
      w.Write((uint) list.Count);
      foreach (var signOneData in list)
        signOneData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      charge = r.ReadByte();
      buqianNum = r.ReadByte();
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var signOneData = new SignOneData();
        signOneData.Deserialize(r);
        list.Add(signOneData);
      }
    }
}
