/// <summary>
/// One line of a story talk: the partner who speaks (0 for none), the side (1 left, otherwise
/// right) and the text.
/// </summary>
class StoryTalkGroup
{
    internal uint heroDefineid;
    internal uint location;
    internal string talkText;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(heroDefineid);
        w.Write(location);
        w.Write(talkText);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        heroDefineid = r.ReadUInt();
        location = r.ReadUInt();
        talkText = r.ReadString();
    }
}
