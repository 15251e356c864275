/// <summary>
/// One sign-in track of SC_SignData (795): its type (1 normal, 2 premium), the days already claimed
/// and the days signed so far; the same three bytes CS_SignUp sends.
/// </summary>
internal class SignOneData
{
	internal byte signtype;
	internal byte alreaydtimes;
	internal byte curtimes;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(signtype);
		w.Write(alreaydtimes);
		w.Write(curtimes);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		signtype = r.ReadByte();
		alreaydtimes = r.ReadByte();
		curtimes = r.ReadByte();
	}
}
