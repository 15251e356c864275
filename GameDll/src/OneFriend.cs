/// <summary>
/// One friend in the star map's friend list: his stars owned (total), on patrol (xiulian) and in
/// riot (bdnum). offlinetime below 1 means online.
/// </summary>
internal class OneFriend
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.guid);
		w.Write(this.name);
		w.Write(this.level);
		w.Write(this.vip);
		w.Write(this.color);
		w.Write(this.icon);
		w.Write(this.total);
		w.Write(this.xiulian);
		w.Write(this.bdnum);
		w.Write(this.offlinetime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.guid = r.ReadString();
		this.name = r.ReadString();
		this.level = r.ReadUInt();
		this.vip = r.ReadUInt();
		this.color = r.ReadByte();
		this.icon = r.ReadUInt();
		this.total = r.ReadUInt();
		this.xiulian = r.ReadUInt();
		this.bdnum = r.ReadInt();
		this.offlinetime = r.ReadInt();
	}

	internal string guid = "";

	internal string name = "";

	internal uint level;

	internal uint vip;

	internal byte color;

	internal uint icon;

	internal uint total;

	internal uint xiulian;

	internal int bdnum;

	internal int offlinetime;
}
