using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;

internal sealed class InventoryPresenter : GuiScreenBase, IComponent, ITickable
{
    private readonly List<WeaponReorderButton> _buttons = new List<WeaponReorderButton>();
    private Action<WeaponReorderButton[]> _onOrderChanged = delegate { };
    private Action<int> _onItemSelected = delegate { };
    private WeaponReorderButton _picked;
    private GameObject _lastSelected;
    private bool _orderChanged;
    private bool _isActive;

    public void AddOrderChangedListener(Action<WeaponReorderButton[]> listener)
    {
        _onOrderChanged += listener;
    }

    public void RemoveOrderChangedListener(Action<WeaponReorderButton[]> listener)
    {
        _onOrderChanged -= listener;
    }

    public void AddItemSelectedListener(Action<int> listener)
    {
        _onItemSelected += listener;
    }

    public void UnlockItemButton(int itemDescriptorKey)
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            if (_buttons[i].itemDescriptorKey == itemDescriptorKey)
            {
                _buttons[i].buttonState = WeaponReorderButton.ReorderButtonState.Unlocked;
            }
        }
    }

    public void AddButton(WeaponReorderButton button)
    {
        if (!_buttons.Contains(button))
        {
            _buttons.Add(button);
        }
    }

    public void Tick(float deltaSec)
    {
        if (!_isActive)
        {
            return;
        }
        GameObject selected = UICamera.selectedObject;
        if (selected == _lastSelected)
        {
            return;
        }
        _lastSelected = selected;
        WeaponReorderButton button = selected != null ? selected.GetComponent<WeaponReorderButton>() : null;
        if (button == null || button.buttonState == WeaponReorderButton.ReorderButtonState.Locked || !_buttons.Contains(button))
        {
            return;
        }
        _onItemSelected(button.itemDescriptorKey);
        if (_picked == null)
        {
            _picked = button;
            return;
        }
        if (_picked != button)
        {
            int first = _buttons.IndexOf(_picked);
            int second = _buttons.IndexOf(button);
            _buttons[first] = button;
            _buttons[second] = _picked;
            _orderChanged = true;
        }
        _picked = null;
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.ManageLoadoutScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.Default;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool HasBackground()
    {
        return true;
    }

    public bool RequiresCursorUnlock()
    {
        return true;
    }

    public ScreenOpenResult GetOpenResult()
    {
        _isActive = true;
        _orderChanged = false;
        _picked = null;
        _lastSelected = UICamera.selectedObject;
        return ScreenOpenResult.Success;
    }

    public bool Hide()
    {
        _isActive = false;
        _picked = null;
        if (_orderChanged)
        {
            _orderChanged = false;
            _onOrderChanged(_buttons.ToArray());
        }
        return true;
    }

    public void EnableBackground(bool enable)
    {
    }

    public bool IsActive()
    {
        return _isActive;
    }
}
