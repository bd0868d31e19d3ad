using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

/// <summary>
/// Exploded view steps: each part's tooltip and highlights are shown while its clip plays, then the
/// next part follows.
/// </summary>
public class DeviceSplitSceneComponent : SceneComponent
{
    public List<DeviceSplitEntity> deviceSplitEntityList;
    public AudioSource audioSource;
    public List<AudioClip> audioClipList;

    public override void StartComponent()
    {
    }

    /// <summary>
    /// Every part back to its default pose, its tooltip and highlights hidden.
    /// </summary>
    [AddListenerEvent]
    public void DeviceSplitInit()
    {
        foreach (var entity in deviceSplitEntityList)
        {
            var part = GetEntity<Transform>(entity.deviceEntityName);
            part.localPosition = entity.defaultPosition;
            part.localEulerAngles = entity.defaultRotation;
            DisplayEntity(false, entity.deviceToolTipEntityName);
            DisplayEntity(false, entity.highEntityNameList.ToArray());
        }
    }

    [AddListenerEvent]
    public void SetDeviceSplit(int index)
    {
        if (index >= deviceSplitEntityList.Count)
        {
            return;
        }
        var entity = deviceSplitEntityList[index];
        DisplayEntity(true, entity.deviceToolTipEntityName);
        DisplayEntity(true, entity.highEntityNameList.ToArray());
        audioSource.clip = audioClipList.Find(clip => clip.name == entity.audioName);
        audioSource.Play();
        // The next step is added from inside this task's action under the same name.
        AddTask("DeviceSplitStep", audioSource.clip.length, 1, null, null, () =>
        {
            DisplayEntity(false, entity.highEntityNameList.ToArray());
            SetDeviceSplit(index + 1);
        });
    }

    [AddListenerEvent]
    public void StopDeviceSplit()
    {
        DeleteTask("DeviceSplitStep");
        audioSource.Stop();
    }

    public override void EndComponent()
    {
    }
}
