using System.Collections.Generic;
using VallezaFramework;
using UnityEngine;

/// <summary>
/// The device list inside Structure: it gives each item its name when the list first shows, and
/// after a click only the clicked item is selected.
/// </summary>
public class DeviceNameSelect : MonoBehaviour
{
    public List<string> deviceNameList = new List<string>();

    private DeviceNameSelectItem[] _items;

    private void Start()
    {
        _items = GetComponentsInChildren<DeviceNameSelectItem>(true);
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].InitData(i, deviceNameList[i]);
            _items[i].OnUnSelect();
        }
    }

    [AddListenerEvent]
    public void OnSelect(int index)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            if (i == index)
            {
                _items[i].OnSelect();
            }
            else
            {
                _items[i].OnUnSelect();
            }
        }
    }
}
