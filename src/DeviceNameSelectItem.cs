/*
 * Shows one device name in a selectable list entry and swaps between its selected and unselected
 * visuals. A click only forwards this item's index to the shared device-name selector. The
 * highlight changes only when OnSelect or OnUnSelect is called. InitData writes to the label that
 * InitView binds, so it needs InitView to have run first.
 */
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(ChildBaseWindowGenerateScripts))]
public class DeviceNameSelectItem : ChildBaseWindow
{
    private GameObject _deviceSure;
    private Interactable _deviceSureInteractable;
    private GameObject _deviceSelect;
    private GameObject _deviceUnSelect;
    private TextMeshProUGUI _deviceContent;
    public string deviceName;
    public override void Init()
    {
        
    }

    protected override void InitView()
    {
        BindUi(ref _deviceSure, "DeviceSure");
	    // The "DeviceSure" object is bound twice: once as a GameObject and once for its
	    // Interactable, which supplies the click event.
	    BindUi(ref _deviceSureInteractable, "DeviceSure");
		BindUi(ref _deviceSelect, "DeviceSelect");
		BindUi(ref _deviceUnSelect, "DeviceUnSelect");
		BindUi(ref _deviceContent, "DeviceContent");
	}

    protected override void InitListener()
    {
        _deviceSureInteractable.OnClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // The item does not change its own highlight here; it passes itemIndex on and leaves the
        // choice to the selector.
        ListenerFrameComponent.Instance.deviceNameSelect.OnSelect(itemIndex);
    }

    public override void OnSelect()
    {
        base.OnSelect();
        DisPlayObj(true, _deviceSelect.gameObject);
        DisPlayObj(false, _deviceUnSelect.gameObject);
    }

    public override void OnUnSelect()
    {
        base.OnUnSelect();
        DisPlayObj(false, _deviceSelect.gameObject);
        DisPlayObj(true, _deviceUnSelect.gameObject);
    }

    public override void InitData(int itemIndexValue, string content)
    {
        base.InitData(itemIndexValue, content);
        // deviceName keeps the raw text as a public field, apart from the label.
        deviceName = content;
        _deviceContent.text = content;
    }
}
