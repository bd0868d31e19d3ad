/*
 * A serializable record for one part in the split view: entity and tooltip names, names to
 * highlight, default position and rotation, and an audio name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DeviceSplitEntity
{
    public string deviceEntityName;
    public string deviceToolTipEntityName;
    public List<string> highEntityNameList;
    public Vector3 defaultPosition;
    public Vector3 defaultRotation;
    public string audioName;
}
