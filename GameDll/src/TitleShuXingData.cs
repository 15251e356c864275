/*
 * Holds one attribute as a string key paired with a float value.
 */
using System;
using UnityEngine;

class TitleShuXingData
{
    internal String m_key;              //属性对应的键
    internal float m_value = 0.0f;          //属性对应的值

    public TitleShuXingData() { }
}
