/*
 * Holds one logo's background colour, sprite and in/hold/out durations.
 */
using System;
using UnityEngine;

[Serializable]
public class LogoData
{
    public Color BackColor;
    public Sprite Sprite;
    public Vector3 Times;
}
