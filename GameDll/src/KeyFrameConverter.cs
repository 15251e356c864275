/*
 * Stores 2D animation keyframes (time, opacity, position, scale, rotation) in the order they are
 * added and samples them at any time. The sample is a linear blend of the nearest keyframes before
 * and after that time. Keyframes need not be added in time order: the lookups scan the whole list.
 * The one exception is GetEndFrame, which uses the last one added.
 */
using UnityEngine;
using System.Collections.Generic;

internal class KeyFrameConverter
{
    internal class FrameMatrix
    {
        internal float  m_fTime;
        internal float  m_fOpacity;
        internal float  m_fPosX;
        internal float  m_fPosY;
        internal float  m_fScaleX;
        internal float  m_fScaleY;
        internal float  m_fRotate;
    }

    /// <summary>
    /// Kept in insertion order, not sorted by time.
    /// </summary>
    internal List<FrameMatrix> m_FrameList = new List<FrameMatrix>();

    internal void SetKeyFrame(float fTime, float fOpacity, float fPosX, float fPosY,
        float fScaleX, float fScaleY, float fRotate)
    {
        FrameMatrix FrameMatrix = new FrameMatrix();
        FrameMatrix.m_fTime = fTime;
        FrameMatrix.m_fOpacity = fOpacity;
        FrameMatrix.m_fPosX = fPosX;
        FrameMatrix.m_fPosY = fPosY;
        FrameMatrix.m_fScaleX = fScaleX;
        FrameMatrix.m_fScaleY = fScaleY;
        FrameMatrix.m_fRotate = fRotate;
        m_FrameList.Add(FrameMatrix);
    }

    /// <summary>
    /// Returns the latest keyframe time, but never less than 0, and 0 for an empty list.
    /// </summary>
    internal float  GetLength()
    {
        float fLength = 0;
        for (int i = 0; i < m_FrameList.Count; i++)
        {
            if (fLength < m_FrameList[i].m_fTime)
                fLength = m_FrameList[i].m_fTime;
        }
        return fLength;
    }

    /// <summary>
    /// Gives the most recently added frame, which is the final one in time only if frames were
    /// added in time order.
    /// </summary>
    internal bool GetEndFrame(ref float fOpacity, ref float fPosX, ref float fPosY,
        ref float fScaleX, ref float fScaleY, ref float fRotate)
    {
        if (m_FrameList.Count == 0)
            return false;

        FrameMatrix FrameMatrix = m_FrameList[m_FrameList.Count - 1];
        fOpacity = FrameMatrix.m_fOpacity;
        fPosX = FrameMatrix.m_fPosX;
        fPosY = FrameMatrix.m_fPosY;
        fScaleX = FrameMatrix.m_fScaleX;
        fScaleY = FrameMatrix.m_fScaleY;
        fRotate = FrameMatrix.m_fRotate;
        return true;
    }

    internal bool GetFrame(float fTime, ref float fOpacity, ref float fPosX, ref float fPosY,
        ref float fScaleX, ref float fScaleY, ref float fRotate)
    {
        // Identity values: these are what the caller gets when the method returns false.
        fOpacity = 1;
        fPosX = 0;
        fPosY = 0;
        fScaleX = 1;
        fScaleY = 1;
        fRotate = 0;
        if (m_FrameList.Count == 0)
            return false;
        // f1 becomes the latest frame at or before fTime, and f2 the earliest at or after it.
        // Because the comparisons are strict, the first of several frames with equal times wins.
        FrameMatrix f1 = null, f2 = null;
        for (int i = 0; i < m_FrameList.Count; i++)
        {
            FrameMatrix FrameMatrix = m_FrameList[i];
            if (fTime >= FrameMatrix.m_fTime)
            {
                if (f1 == null || f1.m_fTime < FrameMatrix.m_fTime)
                    f1 = FrameMatrix;
            }

            if (fTime <= FrameMatrix.m_fTime)
            {
                if (f2 == null || f2.m_fTime > FrameMatrix.m_fTime)
                    f2 = FrameMatrix;
            }
        }
        // If fTime is past every keyframe, there is no upper frame, and the method returns false
        // with the identity values.
        if (f2 == null)
            return false;
        // If fTime is before every keyframe, the first frame's values are held.
        if (f1 == null)
            f1 = f2;

        if (f2.m_fTime - f1.m_fTime > 0)
        {
            // For frames at 0 s (opacity 0) and 2 s (opacity 1) and fTime 0.5, t = 0.25, giving
            // opacity 0.25.
            float t = (fTime - f1.m_fTime) / (f2.m_fTime - f1.m_fTime);
            fOpacity = f1.m_fOpacity + (f2.m_fOpacity - f1.m_fOpacity) * t;
            fPosX = f1.m_fPosX + (f2.m_fPosX - f1.m_fPosX) * t;
            fPosY = f1.m_fPosY + (f2.m_fPosY - f1.m_fPosY) * t;
            fScaleX = f1.m_fScaleX + (f2.m_fScaleX - f1.m_fScaleX) * t;
            fScaleY = f1.m_fScaleY + (f2.m_fScaleY - f1.m_fScaleY) * t;
            fRotate = f1.m_fRotate + (f2.m_fRotate - f1.m_fRotate) * t;
        }
        else
        {
            // Reached when fTime lands exactly on a keyframe, or when f1 was copied from f2.
            fOpacity = f1.m_fOpacity;
            fPosX = f1.m_fPosX;
            fPosY = f1.m_fPosY;
            fScaleX = f1.m_fScaleX;
            fScaleY = f1.m_fScaleY;
            fRotate = f1.m_fRotate;
        }
        return true;
    }

    internal float GetMaxTime()
    {
        int s = m_FrameList.Count;
        // Indexes element 0, so an empty list throws ArgumentOutOfRangeException. Unlike
        // GetLength, it can return a negative time.
        float maxTime = m_FrameList[0].m_fTime;
        for (int i=0; i<s; ++i)
        {
            if (m_FrameList[i].m_fTime > maxTime)
                maxTime = m_FrameList[i].m_fTime;
        }
        return maxTime;
    }


    internal float GetMinTime()
    {
        int s = m_FrameList.Count;
        // Like GetMaxTime, it throws on an empty list.
        float minTime = m_FrameList[0].m_fTime;
        for (int i = 0; i < s; ++i)
        {
            if (m_FrameList[i].m_fTime < minTime)
                minTime = m_FrameList[i].m_fTime;
        }
        return minTime;
    }
}
