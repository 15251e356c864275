/*
 * Defines three gate packets, each bound to its DKT_GATE code through the base constructor. The
 * constructor taking a GaldevioPacket fills the fields at once by calling Deserialize. GS_LoginIn
 * carries no body.
 */
using System;


class GS_LoginIn : ISerializePacket
{
	public GS_LoginIn()
        : base(DKT_GATE.GS_LOGININ)
	{
	}
	
	public GS_LoginIn(GaldevioPacket r)
         : base(DKT_GATE.GS_LOGININ)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
	}
	
	internal override void Deserialize(GaldevioPacket r)
	{
	}
}

class SC_GMToolUserVerify : ISerializePacket
{
    public SC_GMToolUserVerify()
        : base(DKT_GATE.SC_GMTOOL_USER_VERIFY)
	{
	}
	
	public SC_GMToolUserVerify(GaldevioPacket r)
         : base(DKT_GATE.SC_GMTOOL_USER_VERIFY)
	{
		Deserialize(r);
	}
	
	internal override void Serialize(GaldevioPacket w)
	{
		// Fields go out as username then errcode, and Deserialize reads them back in that same
		// order.
		w.Write(username);
		w.Write(errcode);
	}
	
	internal override void Deserialize(GaldevioPacket r)
    {
		username = r.ReadString();
		errcode = r.ReadInt();
    }
	
	public int errcode;

	public string username = "";
}


class G2S_GetGoodsSetting : ISerializePacket
{
    public G2S_GetGoodsSetting()
        : base(DKT_GATE.G2S_GET_GOODSSETTING)
    {
    }

    public G2S_GetGoodsSetting(GaldevioPacket r)
         : base(DKT_GATE.G2S_GET_GOODSSETTING)
    {
        Deserialize(r);
    }

    internal override void Serialize(GaldevioPacket w)
    {
        // The body is only this one string, read back by Deserialize.
        w.Write(Type);
    }

    internal override void Deserialize(GaldevioPacket r)
    {
        Type = r.ReadString();
    }

    public string Type = "";
}
