/// <summary>
/// Activity types (ActivityOneItem.avttype) named by the code; the number is Net.ActivityType's
/// (AVT_DISCOUNT is the exchange activity, 400, that ActivityDaoju shows).
/// </summary>
internal enum AVT_TYPE
{
	AVT_DISCOUNT = 400,
}
