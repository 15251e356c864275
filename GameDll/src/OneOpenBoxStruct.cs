/*
 * Moves a list of OneOpenBoxInfo entries through a GaldevioPacket as a uint count followed by each
 * entry's own encoding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class OneOpenBoxStruct
{
    internal List<OneOpenBoxInfo> list = new List<OneOpenBoxInfo>();

    internal void Serialize(GaldevioPacket w)
    {
        w.Write((uint)list.Count);
        foreach(OneOpenBoxInfo info in list)
        {
            info.Serialize(w);
        }
    }

    /// <summary>
    /// Appends to any entries already in the list instead of clearing it first.
    /// </summary>
    internal void Deserialize(GaldevioPacket r)
    {
        uint length = r.ReadUInt();
        for (uint i = 0; i < length; i++)
        {
            OneOpenBoxInfo item = new OneOpenBoxInfo();
            item.Deserialize(r);
            list.Add(item);
        }
    }
}
