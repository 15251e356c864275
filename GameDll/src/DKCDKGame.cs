/// <summary>
/// Mail messages that MailManager registers for: the City_GaldevioPackt mail ids.
/// </summary>
internal class DKCDKGame
{
	internal enum MSG_TYPE
	{
		SC_SEND_EMAIL_LIST = City_GaldevioPackt.City_SC_SendEmailList,
		SC_NEW_EMAIL = City_GaldevioPackt.City_SC_ReceiveEmail,
		SC_GET_EMAIL_ITEM = City_GaldevioPackt.City_SC_GetEmailItem,
		SC_SEND_EMAIL_REDPOINT = City_GaldevioPackt.City_SC_SendEmailRedPoint,
		SC_DEL_EMAIL = City_GaldevioPackt.City_SC_DelEmail,
		SC_GET_ALL_EMAIL_ITEM = City_GaldevioPackt.City_SC_OneKeyGetEmailItem,
		SC_DEL_ALL_EMAIL = City_GaldevioPackt.City_SC_OneKeyDelEmailItem,
	}
}
