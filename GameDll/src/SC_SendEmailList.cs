/*
 * Packet 786 with a uint unread followed by a list of EmailOneItem entries as a uint count and
 * then each item. Deserialize reads unread first, then appends one new EmailOneItem per count, so
 * a count of zero leaves maillist empty.
 */
using System.Collections.Generic;

internal class SC_SendEmailList : ISerializePacket
{
    internal List<EmailOneItem> maillist = new List<EmailOneItem>();
    internal uint unread;

    internal SC_SendEmailList()
      : base(786)
    {
    }

    internal SC_SendEmailList(GaldevioPacket r)
      : base(786)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(unread);
      w.Write((uint) maillist.Count);
      foreach (var emailOneItem in maillist)
        emailOneItem.Serialize(w);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      unread = r.ReadUInt();
      var num = r.ReadUInt();
      for (var index = 0U; index < num; ++index)
      {
        var emailOneItem = new EmailOneItem();
        emailOneItem.Deserialize(r);
        maillist.Add(emailOneItem);
      }
    }
}
