/// <summary>
/// Carries one OneFactionMember, applyMem, which is created up front and writes and reads its own
/// fields directly in this packet.
/// </summary>
internal class SC_FactionSynAddMem : ISerializePacket
{
	internal OneFactionMember applyMem = new OneFactionMember();

	internal SC_FactionSynAddMem() : base(2310)
	{
	}

	internal SC_FactionSynAddMem(GaldevioPacket r) : base(2310)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		this.applyMem.Serialize(w);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.applyMem.Deserialize(r);
	}
}
