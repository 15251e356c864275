/*
 * Holds a 2D affine transform: a, b, c and d form the rotation-and-scale part, and x and y form
 * the translation. SetTranslation builds it from its inputs, and TransformPoint applies it to a
 * point.
 */
using System;
using UnityEngine;

class UIMatrix
{
    internal float a = 1f;
    internal float b = 0f;
    internal float c = 0f;
    internal float d = 1f;
    internal float x = 0f;
    internal float y = 0f;

    internal void SetTranslation(float fRotate, float fScaleX, float fScaleY, float fPosX, float fPosY, float fRotateCenterX, float fRotateCenterY)
    {
        // Mathf.Cos and Mathf.Sin take radians, but CalcRotateTo returns degrees because it uses
        // Quaternion.eulerAngles.
        float fCos = Mathf.Cos(fRotate);
        float fSin = Mathf.Sin(fRotate);

        float fx = -fRotateCenterX * fScaleX;
        float fy = -fRotateCenterY * fScaleY;

        a = fScaleX * fCos;
        b = fScaleX * fSin;
        c = -fScaleY * fSin;
        d = fScaleY * fCos;
        // Applying this matrix to the rotation center (cx, cy) gives (cx + fPosX * fScaleX, cy +
        // fPosY * fScaleY). The scaled, rotated offset from the center cancels out, so the center
        // does not move under rotation.
        x = fx * fCos - fy * fSin + fRotateCenterX + fPosX * fScaleX;
        y = fx * fSin + fy * fCos + fRotateCenterY + fPosY * fScaleY;
    }
    internal void TransformPoint(float tx, float ty, out float ox, out float oy)
    {
        ox = tx * a + ty * c + x;
        oy = tx * b + ty * d + y;
    }

    internal static float CalcRotateTo(Vector2 vFrom, Vector2 vTarget)
    {
        vTarget -= vFrom;
        vTarget.Normalize();

        Quaternion q = Quaternion.FromToRotation(new Vector3(1, 0, 0), vTarget);
        float fRotate = q.eulerAngles.z;
        return fRotate;
    }
}
