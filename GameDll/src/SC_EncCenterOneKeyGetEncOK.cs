/*
 * A reply carrying a list of strings and a one-byte errcode. On the wire the uint string count
 * comes first, then each string, and errcode comes last, after the list. Serialize and Deserialize
 * keep that same order.
 */
using System;
using System.Collections.Generic;

//[协议]一键领取所有的邮件返善任务的需要领取的邮件的guidlist
internal class SC_EncCenterOneKeyGetEncOK : ISerializePacket
{
    
    /// <summary>
    /// Deserialize appends entries to this list in the order they arrive.
    /// </summary>
    internal List<string> guidlist = new List<string>();
    internal byte errcode;
    internal SC_EncCenterOneKeyGetEncOK()
        : base((int)MessageID.SC_ENCCENTERONEKEYGETENCOK)
    { }

    internal SC_EncCenterOneKeyGetEncOK(GaldevioPacket r)
        : base((int)MessageID.SC_ENCCENTERONEKEYGETENCOK)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        w.Write((uint)this.guidlist.Count);
        foreach (string playerMail in this.guidlist)
        {
           w.Write(playerMail);
        }
        // errcode follows the list, so a reader has to consume every string before it reaches this
        // byte.
        w.Write(this.errcode);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        uint icount = r.ReadUInt();
        for (uint i = 0; i < icount; i++)
        {
            string playerMail;
            playerMail = r.ReadString();
            this.guidlist.Add(playerMail);
        }
        this.errcode = r.ReadByte();
    }
}
