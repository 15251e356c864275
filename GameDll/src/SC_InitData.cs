/// <summary>
/// Packet 768 carrying three strings and seven uints, written and read as one flat sequence with no
/// counts or nested items.
/// </summary>
internal class SC_InitData : ISerializePacket
{
    internal uint biankuangId;
    internal uint biankuangType;
    internal uint createtime;
    internal string guid = "";
    internal uint job;
    internal string language = "";
    internal uint level;
    internal string name = "";
    internal uint ostime;
    internal uint sex;

    internal SC_InitData()
      : base(768)
    {
    }

    internal SC_InitData(GaldevioPacket r)
      : base(768)
    {
      Deserialize(r);
    }

    /// <summary>
    /// The wire order is name, guid, level, job, ostime, sex, biankuangId, biankuangType,
    /// createtime, language, not the declaration order; Deserialize must match it field for field,
    /// so a new field goes at the same spot in both methods.
    /// </summary>
    internal override void Serialize(GaldevioPacket w)
    {
      w.Write(name);
      w.Write(guid);
      w.Write(level);
      w.Write(job);
      w.Write(ostime);
      w.Write(sex);
      w.Write(biankuangId);
      w.Write(biankuangType);
      w.Write(createtime);
      w.Write(language);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
      name = r.ReadString();
      guid = r.ReadString();
      level = r.ReadUInt();
      job = r.ReadUInt();
      ostime = r.ReadUInt();
      sex = r.ReadUInt();
      biankuangId = r.ReadUInt();
      biankuangType = r.ReadUInt();
      createtime = r.ReadUInt();
      language = r.ReadString();
    }
}
