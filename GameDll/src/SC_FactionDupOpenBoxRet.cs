/// <summary>
/// Carries an int errorcode, then dupid, duppos, boxid and boxgetid; both methods use one field
/// order, so a change to one needs the same change to the other.
/// </summary>
internal class SC_FactionDupOpenBoxRet : ISerializePacket
{
	internal enum ErrorCode
	{
		/// <summary>
		/// A named value for errorcode 1; errorcode is a plain int, so a comparison needs a cast.
		/// </summary>
		erropened = 1,
	}

	internal int errorcode;
	internal uint dupid;
	internal int duppos;
	internal int boxid;
	internal int boxgetid;

	internal SC_FactionDupOpenBoxRet() : base(2349)
	{
	}

	internal SC_FactionDupOpenBoxRet(GaldevioPacket r) : base(2349)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.dupid);
		w.Write(this.duppos);
		w.Write(this.boxid);
		w.Write(this.boxgetid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.dupid = r.ReadUInt();
		this.duppos = r.ReadInt();
		this.boxid = r.ReadInt();
		this.boxgetid = r.ReadInt();
	}
}
