/*
 * When shown, shows each item and gives it its index and the name at that index; on OnSelect,
 * selects the item at that index and unselects all others.
 */
using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

/// <summary>
/// Owner of the device name list: fills the items and keeps one of them selected.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceNameSelect : BaseWindow
{
    public List<DeviceNameSelectItem> deviceNameSelectItemList;
    public List<string> deviceNameList;

    public override void Init()
    {
        for (var i = 0; i < deviceNameSelectItemList.Count; i++)
        {
            DisPlayObj(true, deviceNameSelectItemList[i]);
            // deviceNameList needs at least as many entries as there are items, or this index
            // throws.
            deviceNameSelectItemList[i].InitData(i, deviceNameList[i]);
        }
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
    }

    /// <summary>
    /// An index with no item, such as -1, unselects every item.
    /// </summary>
    [AddListenerEvent]
    private void OnSelect(int index)
    {
        for (var i = 0; i < deviceNameSelectItemList.Count; i++)
        {
            if (i == index)
            {
                deviceNameSelectItemList[i].OnSelect();
            }
            else
            {
                deviceNameSelectItemList[i].OnUnSelect();
            }
        }
    }
}
