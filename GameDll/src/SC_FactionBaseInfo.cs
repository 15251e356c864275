/*
 * Carries a large snapshot of scalar fields, a nested DonateCfg and three lists of
 * OneFactionSkill. Serialize writes every value in a fixed order and Deserialize reads them back
 * in that same order, so these two methods set the wire layout, not the order of the field
 * declarations. The nested DonateCfg and each skill entry write their own data into the same
 * packet at their place in the sequence. Each list is sent as a uint count followed by that many
 * entries.
 */
using System.Collections.Generic;
internal class SC_FactionBaseInfo : ISerializePacket
{
	internal uint facid;
	internal string facname = "";
	internal string facguid = "";
	internal uint faclevel;
	internal byte maxMem;
	internal uint facpray;
	/// <summary>
	/// This object is created up front so Deserialize can fill it in place. On the wire it comes
	/// after curMemNum, not at its declared position.
	/// </summary>
	internal DonateCfg donatecfg = new DonateCfg();
	internal bool facdupfinished;
	internal string factips = "";
	internal string facxuanyan = "";
	internal uint facexp;

	internal string facmasname = "";
	internal string facmasguid = "";
	internal uint faciconid;

	internal byte hadpray;
	internal uint examcount;
	internal uint createtime;

	internal bool canopenbox;
	internal byte myposition;
	internal byte findupid;

	internal uint myhadatk;
	internal uint mybuyatkcount;

	/// <summary>
	/// Deserialize appends to the three skill lists and never clears them, so reading into an
	/// instance that has already been used adds to its old entries.
	/// </summary>
	internal List<OneFactionSkill> openSkills = new List<OneFactionSkill>();
	internal List<OneFactionSkill> studySkills = new List<OneFactionSkill>();
	internal uint redpoint_shop;
	internal uint curMemNum;
	internal List<OneFactionSkill> NewstudySkills = new List<OneFactionSkill>();

	internal byte redpoint_donate;
	internal uint currenergy;

	internal SC_FactionBaseInfo() : base(2324)
	{
	}

	internal SC_FactionBaseInfo(GaldevioPacket r) : base(2324)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.facid);
		w.Write(this.facname);
		w.Write(this.facguid);
		w.Write(this.faclevel);
		w.Write(this.maxMem);
		w.Write(this.facpray);
		w.Write(this.facdupfinished);
		w.Write(this.factips);
		w.Write(this.facxuanyan);
		w.Write(this.facexp);

		w.Write(this.facmasname);
		w.Write(this.facmasguid);
		w.Write(this.faciconid);

		w.Write(this.hadpray);
		w.Write(this.examcount);
		w.Write(this.createtime);

		w.Write(this.canopenbox);
		w.Write(this.myposition);
		w.Write(this.findupid);

		w.Write(this.myhadatk);
		w.Write(this.mybuyatkcount);
		w.Write(this.redpoint_shop);
		w.Write(this.curMemNum);
		// Whatever DonateCfg writes goes here, between curMemNum and redpoint_donate.
		this.donatecfg.Serialize(w);
		w.Write(this.redpoint_donate);
		w.Write(this.currenergy);
		// Each list is prefixed by its count as a uint; an empty list writes just 0, with no
		// entries after it.
		w.Write((uint)this.openSkills.Count);
		using (List<OneFactionSkill>.Enumerator openEnumerator = this.openSkills.GetEnumerator())
		{
			while (openEnumerator.MoveNext())
			{
				OneFactionSkill openSkill = openEnumerator.Current;
				openSkill.Serialize(w);
			}
		}
		w.Write((uint)this.studySkills.Count);
		using (List<OneFactionSkill>.Enumerator studyEnumerator = this.studySkills.GetEnumerator())
		{
			while (studyEnumerator.MoveNext())
			{
				OneFactionSkill studySkill = studyEnumerator.Current;
				studySkill.Serialize(w);
			}
		}
		w.Write((uint)this.NewstudySkills.Count);
		using (List<OneFactionSkill>.Enumerator newStudyEnumerator = this.NewstudySkills.GetEnumerator())
		{
			while (newStudyEnumerator.MoveNext())
			{
				OneFactionSkill newStudySkill = newStudyEnumerator.Current;
				newStudySkill.Serialize(w);
			}
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.facid = r.ReadUInt();
		this.facname = r.ReadString();
		this.facguid = r.ReadString();
		this.faclevel = r.ReadUInt();
		this.maxMem = r.ReadByte();
		this.facpray = r.ReadUInt();
		this.facdupfinished = r.ReadBool();
		this.factips = r.ReadString();
		this.facxuanyan = r.ReadString();
		this.facexp = r.ReadUInt();

		this.facmasname = r.ReadString();
		this.facmasguid = r.ReadString();
		this.faciconid = r.ReadUInt();


		this.hadpray = r.ReadByte();
		this.examcount = r.ReadUInt();
		this.createtime = r.ReadUInt();
		this.canopenbox = r.ReadBool();
		this.myposition = r.ReadByte();
		this.findupid = r.ReadByte();

		this.myhadatk = r.ReadUInt();
		this.mybuyatkcount = r.ReadUInt();
		this.redpoint_shop = r.ReadUInt();
		this.curMemNum = r.ReadUInt();
		// This must be read at exactly this point to match Serialize; reading it anywhere else
		// would shift every later field.
		this.donatecfg.Deserialize(r);
		this.redpoint_donate = r.ReadByte();
		this.currenergy = r.ReadUInt();
		// With a count of 2, two OneFactionSkill entries are read in a row before studyCount is
		// read.
		uint openCount = r.ReadUInt();
		for (uint i = 0u; i < openCount; i += 1u)
		{
			OneFactionSkill oneFactionSkill = new OneFactionSkill();
			oneFactionSkill.Deserialize(r);
			this.openSkills.Add(oneFactionSkill);
		}
		uint studyCount = r.ReadUInt();
		for (uint j = 0u; j < studyCount; j += 1u)
		{
			OneFactionSkill oneFactionSkill2 = new OneFactionSkill();
			oneFactionSkill2.Deserialize(r);
			this.studySkills.Add(oneFactionSkill2);
		}
		uint newStudyCount = r.ReadUInt();
		for (uint k = 0u; k < newStudyCount; k += 1u)
		{
			OneFactionSkill oneFactionSkill3 = new OneFactionSkill();
			oneFactionSkill3.Deserialize(r);
			this.NewstudySkills.Add(oneFactionSkill3);
		}
	}
}
