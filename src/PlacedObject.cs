/*
 * Records one object placed at a grid coordinate, together with its GameObject, owning
 * InventoryItem and active flag. All four values are set once in the constructor, and the setters
 * are private, so other classes can only read them. GetX, GetY and GetZ return the coordinate
 * components as int, and HasObject combines the GameObject and active checks.
 */
using UnityEngine;

internal sealed class PlacedObject
{
    private Byte3 _coordinate;

    private GameObject _gameObject;

    private InventoryItem _owner;

    private bool _isActive;

    public PlacedObject(GameObject gameObject, InventoryItem owner, Byte3 coordinate, bool isActive)
    {
        SetGameObject(gameObject);
        // Assigned directly, since the coordinate has no setter.
        _coordinate = coordinate;
        SetIsActive(isActive);
        SetOwner(owner);
    }

    public GameObject GetGameObject()
    {
        return _gameObject;
    }

    private void SetGameObject(GameObject value)
    {
        _gameObject = value;
    }

    public Byte3 GetCoordinate()
    {
        return _coordinate;
    }

    public InventoryItem GetOwner()
    {
        return _owner;
    }

    private void SetOwner(InventoryItem value)
    {
        _owner = value;
    }

    public bool GetIsActive()
    {
        return _isActive;
    }

    private void SetIsActive(bool value)
    {
        _isActive = value;
    }

    public int GetX()
    {
        // Reads through GetCoordinate, as GetY and GetZ do.
        return GetCoordinate().x;
    }

    public int GetY()
    {
        return GetCoordinate().y;
    }

    public int GetZ()
    {
        return GetCoordinate().z;
    }

    public bool HasObject()
    {
        bool flag = true;
        // Unity's overloaded != also treats a destroyed GameObject as null, so a destroyed object
        // gives false here.
        if (GetGameObject() != null)
        {
            // Present but inactive objects also give false.
            return GetIsActive() == flag;
        }
        else
        {
            return false;
        }
    }
}
