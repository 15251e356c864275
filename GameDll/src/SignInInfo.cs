/*
 * Plain data holder for one sign-in row: id, VIP level and two award strings.
 */
using UnityEngine;


internal class SignInInfo
{
    internal uint m_id = 0;
    internal uint m_vipLevel = 0;
    internal string m_nomalAwards = null;
    internal string m_higheAwards = null;
}
