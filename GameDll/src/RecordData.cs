/*
 * Plain data holders: a saved record's path, file id and time; a playable record with player,
 * path, URL, content, read flag, remaining time and list row; and a download entry that links play
 * data or chat info to a file id, with a play flag.
 */
using UnityEngine;
internal class RecordData
{
    internal string m_recordPath = "";
    internal string m_fileId = "";
    internal uint m_time = 0;
}

internal class RecordPlayData
{
    internal string m_playerId;
    internal string m_recordPath = "";
    internal string m_recordUrl = "";
    internal uint m_recordTime = 0;
    internal string m_playerContent = "";
    internal bool m_read = false;
    internal float m_leftTime = 0.0f;
    internal UIList.Element m_Element = null;
}
internal class DownLoadRecordData
{
    internal RecordPlayData m_downLoadData = null;
    internal ChatInfo m_downChatInfo = null;
    internal string m_fileId = "";
    internal bool m_play = true;
    internal string m_recordPath = "";
}
