/// <summary>
/// Moves p1 as a double and p2 to p6 as five strings, in that fixed order; the strings start empty
/// so an unfilled instance serializes as empty text.
/// </summary>
internal class OneFactionLog
{
	internal double p1;
	internal string p2 = "";
	internal string p3 = "";
	internal string p4 = "";
	internal string p5 = "";
	internal string p6 = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.p1);
		w.Write(this.p2);
		w.Write(this.p3);
		w.Write(this.p4);
		w.Write(this.p5);
		w.Write(this.p6);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.p1 = r.ReadDouble();
		this.p2 = r.ReadString();
		this.p3 = r.ReadString();
		this.p4 = r.ReadString();
		this.p5 = r.ReadString();
		this.p6 = r.ReadString();
	}
}
