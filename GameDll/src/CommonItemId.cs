/// <summary>
/// Item ids that ActivityDaoju checks a price against: gold (the bind currency item 50001),
/// diamonds (the non-bind currency item 50002), and the bounds of the ordinary item ids (the
/// 4xxxx commodities). ActivityDaoju tests "id &lt; ITEM_START_ID &amp;&amp; id &gt; ITEM_END_ID", so the
/// bounds are given in that sense.
/// </summary>
internal enum CommonItemId
{
    MONEY_ID = 50001,
    DIAMOND_ID = 50002,
    ITEM_START_ID = 50000,
    ITEM_END_ID = 40000,
}
