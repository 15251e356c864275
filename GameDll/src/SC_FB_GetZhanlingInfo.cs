/// <summary>
/// Packet under 2414 with a uint defineid and one FB_EnrollData, the entry type that
/// SC_FB_GetOneStarInfo sends as a list.
/// </summary>
class SC_FB_GetZhanlingInfo : ISerializePacket

	{
		internal SC_FB_GetZhanlingInfo() : base(2414)
		{
		}
        internal SC_FB_GetZhanlingInfo(GaldevioPacket r)
            : base(2414)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.defineid);
			this.fac.Serialize(w);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.defineid = r.ReadUInt();
			this.fac.Deserialize(r);
		}
	
		internal uint defineid;

		internal FB_EnrollData fac = new FB_EnrollData();
	}
