/*
 * Serializable debug settings: a list of entries, each pairing a TColor category with a Color32 to
 * display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DDebug
{
    public enum TColor { Error = 0, Warning = 1, Apply = 2, Default = 3, System = 4 };

    public TColor TypeColor;
    public Color32 Color;
}


[Serializable]
public class DataDebug
{
    public List<DDebug> ListDebug;


    void Awake()
    {
        ListDebug = new List<DDebug>();
    }

}
