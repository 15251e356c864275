/*
 * Loads config/keyframe.csv into key-frame converters grouped by id and looks them up by id. Rows
 * with id 0 are skipped. Every other row adds one key frame, made of a time and six floats, to the
 * current group. Init must run before GetConfig.
 */
using System.Collections.Generic;
using UnityEngine;

//帧配置
static class KeyFrameConfig
{
    class FrameConfig
    {
        internal uint m_uID;
        internal KeyFrameConverter m_Config;
    }

    static FrameConfig[] m_FrameConfig;

    internal static void Init()
    {
        CSVReader reader = new CSVReader("config/keyframe.csv");
        List<FrameConfig> config = new List<FrameConfig>();
        FrameConfig frame = null;
        while (reader.NextLine())
        {
            uint uid = reader.NextUInt();
            if (uid == 0)
            {
                continue;
            }
            // A new group starts only when the id differs from the previous row's. So ids 5, 5, 7,
            // 5 give three groups, and GetConfig(5) returns the first.
            if (frame == null || frame.m_uID != uid)
            {
                frame = new FrameConfig();
                frame.m_Config = new KeyFrameConverter();
                frame.m_uID = uid;
                config.Add(frame);
            }
            float time = reader.NextFloat();
            float x = reader.NextFloat();
            float y = reader.NextFloat();
            float z = reader.NextFloat();
            float sx = reader.NextFloat();
            float sy = reader.NextFloat();
            float sz = reader.NextFloat();
            frame.m_Config.SetKeyFrame(time, x, y, z, sx, sy, sz);
        }
        m_FrameConfig = config.ToArray();
    }

    internal static KeyFrameConverter GetConfig(uint uID)
    {
        for (int i = 0; i < m_FrameConfig.Length; i++)
        {
            if (uID == m_FrameConfig[i].m_uID)
            {
                return m_FrameConfig[i].m_Config;
            }
        }
        return null;
    }
}
