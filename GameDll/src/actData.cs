/// <summary>
/// One step of the 150k-diamond gift (SC_15WanActData, 5691): its id and its state (Type: 1, 2, 3
/// as ActivitySongZuanShi shows them; 3 once taken).
/// </summary>
internal class actData
{
	internal uint id;
	internal uint Type;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(Type);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		Type = r.ReadUInt();
	}
}
