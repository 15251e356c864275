/// <summary>
/// The secret offer of the SuiLuan dungeon: reward type (RewardManager.ERewardType), id, count,
/// price and discounted price.
/// </summary>
internal class SjzdSecret
{
    internal uint enctype;

    internal uint id;

    internal uint num;

    internal uint price;

    internal uint priceoff;

    internal void Serialize(GaldevioPacket w)
    {
        w.Write(this.enctype);
        w.Write(this.id);
        w.Write(this.num);
        w.Write(this.price);
        w.Write(this.priceoff);
    }

    internal void Deserialize(GaldevioPacket r)
    {
        this.enctype = r.ReadUInt();
        this.id = r.ReadUInt();
        this.num = r.ReadUInt();
        this.price = r.ReadUInt();
        this.priceoff = r.ReadUInt();
    }
}
