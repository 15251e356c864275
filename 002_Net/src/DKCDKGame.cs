/// <summary>
/// Mail messages that MailManager registers for: the City_GaldevioPackt mail ids.
/// </summary>
internal class DKCDKGame
{
	internal enum MSG_TYPE
	{
		SC_SEND_EMAIL_LIST = (int)City_GaldevioPackt.City_SC_SendEmailList,
		SC_NEW_EMAIL = (int)City_GaldevioPackt.City_SC_ReceiveEmail,
		SC_GET_EMAIL_ITEM = (int)City_GaldevioPackt.City_SC_GetEmailItem,
		SC_SEND_EMAIL_REDPOINT = (int)City_GaldevioPackt.City_SC_SendEmailRedPoint,
		SC_DEL_EMAIL = (int)City_GaldevioPackt.City_SC_DelEmail,
		SC_GET_ALL_EMAIL_ITEM = (int)City_GaldevioPackt.City_SC_OneKeyGetEmailItem,
		SC_DEL_ALL_EMAIL = (int)City_GaldevioPackt.City_SC_OneKeyDelEmailItem,
	}
}
