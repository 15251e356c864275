/*
 * Packet 775 with a signed int index followed by a list of SortData entries, written as a uint
 * count and then each entry; Deserialize reads the index first, then the count, and appends one
 * new SortData per count.
 */
using System.Collections.Generic;

internal class SC_GetSortData : ISerializePacket
{
    internal int index;
    internal List<SortData> sortlist = new List<SortData>();

    internal SC_GetSortData()
      : base(775)
    {
    }

    internal SC_GetSortData(GaldevioPacket r)
      : base(775)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(index);
      w.Write((uint) sortlist.Count);
      foreach (var sortData in sortlist)
        sortData.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      index = r.ReadInt();
      var num = r.ReadUInt();
      for (var i = 0U; i < num; ++i)
      {
        var sortData = new SortData();
        sortData.Deserialize(r);
        sortlist.Add(sortData);
      }
    }
}
