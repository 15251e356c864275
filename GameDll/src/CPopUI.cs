/*
 * Plain holder pairing a condition string with an array of data objects.
 */
using System.Runtime.CompilerServices;

internal class CPopUI
{
    internal string _strConditionUI;
    internal object[] _listData;
}
