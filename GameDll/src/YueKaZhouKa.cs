/// <summary>
/// One card of SC_ActivityYueKa (5654): its kind (enctype, as CS_ActivityYueKaGetEnc sends it), the
/// days left and whether today's reward is taken (get 1).
/// </summary>
internal class YueKaZhouKa
{
	internal byte enctype;
	internal int left;
	internal byte get;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(enctype);
		w.Write(left);
		w.Write(get);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		enctype = r.ReadByte();
		left = r.ReadInt();
		get = r.ReadByte();
	}
}
