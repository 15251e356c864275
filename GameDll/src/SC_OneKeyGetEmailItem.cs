/*
 * A reply carrying a list of strings as a uint count followed by that many strings, with nothing
 * after the list.
 */
using System;
using System.Collections.Generic;

//[协议]一键领取所有的邮件所需要的邮件uuid列表
internal class SC_OneKeyGetEmailItem : ISerializePacket
{
    /// <summary>
    /// Deserialize fills this list in wire order, appending to the list created here.
    /// </summary>
    internal System.Collections.Generic.List<string> uuidllist = new List<string>();

    internal SC_OneKeyGetEmailItem()
        : base((int)MessageID.SC_ONEKEYGETEMAILITEM)
    { }

    internal SC_OneKeyGetEmailItem(GaldevioPacket r)
        : base((int)MessageID.SC_ONEKEYGETEMAILITEM)
    {
        this.Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // For two strings, the packet holds 2 and then the first and second string.
        w.Write((uint)this.uuidllist.Count);
        foreach (string data in this.uuidllist)
        {
            w.Write(data);
        }
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        // A count of zero reads no strings and leaves the list empty.
        uint count = r.ReadUInt();
        for (uint i = 0; i < count; i++)
        {
            string data ;
            data = r.ReadString();
            this.uuidllist.Add(data);
        }
        
    }
}
