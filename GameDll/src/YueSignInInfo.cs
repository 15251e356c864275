/*
 * Holds an id, a VIP level and two award strings, and has no behavior.
 */
using UnityEngine;
class YueSignInInfo {
    internal uint m_id;
    internal uint m_vipLevel;
    internal string m_nomalAwards;
    internal string m_higheAwards;
}
