/// <summary>
/// One chapter star box: the star count that opens it and whether it was already taken.
/// </summary>
class DupStarEncInfo
{
    internal uint StarLimit;
    internal bool Received;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(StarLimit);
        w.Write(Received);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        StarLimit = r.ReadUInt();
        Received = r.ReadBool();
    }
}
