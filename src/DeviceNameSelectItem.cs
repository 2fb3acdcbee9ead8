/*
 * Drives one entry in a device-name list. It binds its child UI objects by name and shows the text
 * passed to InitData. A click hands the entry's index to the shared deviceNameSelect component.
 * OnSelect and OnUnSelect swap which of the DeviceSelect and DeviceUnSelect objects is visible.
 */
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(ChildBaseWindowGenerateScripts))]
public class DeviceNameSelectItem:ChildBaseWindow
{
    private GameObject _deviceSure;
    private Interactable _deviceSureInteractable;

    private GameObject _deviceSelect;
    private GameObject _deviceUnSelect;
    
    private TextMeshProUGUI _deviceContent;

    public string deviceName;
    
    public  override void Init()
    {

    }

    protected override void InitView()
    {
        BindUi(ref _deviceSure, "DeviceSure");
        BindUi(ref _deviceSureInteractable, "DeviceSure");
        
        BindUi(ref _deviceSelect, "DeviceSelect");
        BindUi(ref _deviceUnSelect, "DeviceUnSelect");
        BindUi(ref _deviceContent, "DeviceContent");
       
    }

    protected override void InitListener()
    {
        // Relies on InitView having already bound _deviceSureInteractable; if that field is still
        // null this line throws.
        _deviceSureInteractable.OnClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // Passes the itemIndex kept by the base class rather than deviceName, so the selector
        // identifies the entry by its position.
        ListenerFrameComponent.Instance.deviceNameSelect.OnSelect( itemIndex);
    }

    public override void OnSelect()
    {
        base.OnSelect();
        DisPlayObj( true,_deviceSelect.gameObject);
        DisPlayObj( false,_deviceUnSelect.gameObject);
    }

    public override void OnUnSelect()
    {
        base.OnUnSelect();
        DisPlayObj( false,_deviceSelect.gameObject);
        DisPlayObj( true,_deviceUnSelect.gameObject);
    }

    public override void InitData(int itemIndexValue, string content)
    {
        base.InitData(itemIndexValue, content);
        // The same content string is both kept in deviceName and shown as the label text.
        deviceName = content;
        _deviceContent.text = content;
    }

}
