// Stands in for the YunvaIM voice-chat SDK: the replies its requests get (only the fields the game
// reads, plus the upload's URL).
namespace YunvaIM
{
	/// <summary>The recording ended: the clip file and its length in milliseconds.</summary>
	public class ImRecordStopResp
	{
		public string strfilepath = "";
		public uint time;
	}

	/// <summary>A clip finished playing; result 0 = ok.</summary>
	public class ImRecordFinishPlayResp
	{
		public int result;
	}

	/// <summary>Speech-to-text of a clip (which also uploads it): the caller's ext, the clip's URL
	/// and the text; result 0 = ok.</summary>
	public class ImSpeechStopResp
	{
		public int result;
		public string ext = "";
		public string url = "";
		public string text = "";
	}

	/// <summary>A clip was uploaded: the caller's file id and the clip's URL; result 0 = ok.</summary>
	public class ImUploadFileResp
	{
		public int result;
		public string fileid = "";
		public string fileurl = "";
		public string msg = "";
	}

	/// <summary>A clip was downloaded (percent 100 when done): the caller's file id; result 0 = ok.</summary>
	public class ImDownLoadFileResp
	{
		public int result;
		public int percent;
		public string fileid = "";
		public string msg = "";
	}
}
