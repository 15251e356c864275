/*
 * Carries errorcode and freetime as uints, then a uint count and that many XSTaskInfo entries,
 * under packet id 0x110c.
 */
using System;
using System.Collections.Generic;

internal class SC_MissionXSFreshRet : ISerializePacket
{
    internal uint errorcode;
    internal uint freetime;
    internal List<XSTaskInfo> tasklist = new List<XSTaskInfo>();

    internal SC_MissionXSFreshRet() : base(0x110c)
    {
    }

    internal SC_MissionXSFreshRet(GaldevioPacket r) : base(0x110c)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write(this.errorcode);
        w.Write(this.freetime);
        w.Write((uint) this.tasklist.Count);
        foreach (XSTaskInfo info in this.tasklist)
        {
            info.Serialize(w);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        this.errorcode = r.ReadUInt();
        this.freetime = r.ReadUInt();
        // Each task gets its own XSTaskInfo, which reads its fields in turn. Zero adds nothing,
        // and earlier entries stay because tasklist is not cleared.
        uint num = r.ReadUInt();
        for (uint i = 0; i < num; i = (i + 1))
        {
            XSTaskInfo item = new XSTaskInfo();
            item.Deserialize(r);
            this.tasklist.Add(item);
        }
    }
}
