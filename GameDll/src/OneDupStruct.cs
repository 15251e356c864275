/// <summary>
/// Carries six numbered position slots, each a pair of uints, then the lastatk string, in one fixed
/// wire order. Serialize and Deserialize walk the fields in the same sequence with no tags or
/// lengths between them, so a field added, removed or moved in one method must be changed the same
/// way in the other, or every later field is read from the wrong bytes.
/// </summary>
internal class OneDupStruct
{
	internal uint pos1hp;
	internal uint pos1maxhp;
	internal uint pos2hp;
	internal uint pos2maxhp;
	internal uint pos3hp;
	internal uint pos3maxhp;
	internal uint pos4hp;
	internal uint pos4maxhp;
	internal uint pos5hp;
	internal uint pos5maxhp;
	internal uint pos6hp;
	internal uint pos6maxhp;
	internal string lastatk = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.pos1hp);
		w.Write(this.pos1maxhp);
		w.Write(this.pos2hp);
		w.Write(this.pos2maxhp);
		w.Write(this.pos3hp);
		w.Write(this.pos3maxhp);
		w.Write(this.pos4hp);
		w.Write(this.pos4maxhp);
		w.Write(this.pos5hp);
		w.Write(this.pos5maxhp);
		w.Write(this.pos6hp);
		w.Write(this.pos6maxhp);
		w.Write(this.lastatk);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.pos1hp = r.ReadUInt();
		this.pos1maxhp = r.ReadUInt();
		this.pos2hp = r.ReadUInt();
		this.pos2maxhp = r.ReadUInt();
		this.pos3hp = r.ReadUInt();
		this.pos3maxhp = r.ReadUInt();
		this.pos4hp = r.ReadUInt();
		this.pos4maxhp = r.ReadUInt();
		this.pos5hp = r.ReadUInt();
		this.pos5maxhp = r.ReadUInt();
		this.pos6hp = r.ReadUInt();
		this.pos6maxhp = r.ReadUInt();
		this.lastatk = r.ReadString();
	}
}
