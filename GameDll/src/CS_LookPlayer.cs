/// <summary>
/// Packet 777 with a string guid followed by a bool robot; both methods keep that order, so
/// swapping either pair of lines would misread the payload.
/// </summary>
internal class CS_LookPlayer : ISerializePacket
{
    internal string guid = "";
    internal bool robot;

    internal CS_LookPlayer()
      : base(777)
    {
    }

    internal CS_LookPlayer(GaldevioPacket r)
      : base(777)
    {
      Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(guid);
      w.Write(robot);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      guid = r.ReadString();
      robot = r.ReadBool();
    }
}
