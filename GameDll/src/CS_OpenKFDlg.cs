/// <summary>
/// Asks for the cross-server war screen data; answered by SC_OpenKFDlg. Carries no fields.
/// </summary>
internal class CS_OpenKFDlg : ISerializePacket
{
    internal CS_OpenKFDlg() : base((ushort)NetMsg.C2S_OpenKFDlg) { }
    internal CS_OpenKFDlg(GaldevioPacket r) : base((ushort)NetMsg.C2S_OpenKFDlg) { Deserialize(r); }
    internal override void Serialize(GaldevioPacket w)
    {
    }
    internal override void Deserialize(GaldevioPacket r)
    {
    }
}
