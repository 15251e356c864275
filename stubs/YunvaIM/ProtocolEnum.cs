// Stand-in for the YunvaIM voice-chat SDK: the protocol ids of its replies and the callback type of its event bus
// (YunvaIM.EventListenerManager), only those that the code names.
namespace YunvaIM
{
	public enum ProtocolEnum
	{
		IM_RECORD_STOP_RESP,
		IM_RECORD_FINISHPLAY_RESP,
		IM_SPEECH_STOP_RESP,
		IM_UPLOAD_FILE_RESP,
		IM_DOWNLOAD_FILE_RESP,
	}

	public delegate void Callback<T>(T arg1);
}
