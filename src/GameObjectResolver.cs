using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal static class GameObjectResolver
{
    public static Transform GetRoot(Transform transform)
    {
        Transform current = transform;
        while (current != null)
        {
            if (current.GetComponent<Rigidbody>() != null)
            {
                return current;
            }
            current = current.parent;
        }
        return transform.root;
    }

    public static Transform GetMachineRoot(Transform transform)
    {
        return GetRoot(transform);
    }

    public static Transform FindMachineRoot(Transform transform)
    {
        return GetRoot(transform);
    }

    public static GameObject GetRootGameObject(Transform transform)
    {
        return GetRoot(transform).gameObject;
    }

    public static GameObject FindRootGameObject(Transform transform)
    {
        return GetRootGameObject(transform);
    }

    public static GameObject GetMachineRootGameObject(Transform transform)
    {
        return GetRootGameObject(transform);
    }

    public static GameObject FindMachineBase(Transform transform)
    {
        return GetRootGameObject(transform);
    }

    public static Rigidbody AssignOrDefaultRigidbody(Transform transform)
    {
        Rigidbody rigidbody = GetRoot(transform).GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = transform.gameObject.AddComponent<Rigidbody>();
        }
        return rigidbody;
    }

    public static bool HasGroundWithinClearance(Rigidbody rigidbody, TargetType targetType, float groundClearance, GameObjectMap targets, object machines)
    {
        Vector3 origin = rigidbody.worldCenterOfMass;
        float remaining = groundClearance;
        RaycastHit hit;
        while (remaining > 0f && Physics.Raycast(origin, Vector3.down, out hit, remaining, ~0))
        {
            if (hit.rigidbody != rigidbody && targets.Contains(targetType, GetRootGameObject(hit.transform)) == false)
            {
                return true;
            }
            float travelled = Mathf.Max(hit.distance, 0.01f);
            origin += Vector3.down * travelled;
            remaining -= travelled;
        }
        return false;
    }

    public static void see<T>(List<T> items, int index)
    {
        items.RemoveAt(index);
    }

    public static string Escape(string value)
    {
        StringBuilder builder = new StringBuilder(value.Length);
        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            switch (c)
            {
                case '\\':
                    builder.Append("\\\\");
                    break;
                case '"':
                    builder.Append("\\\"");
                    break;
                case '\n':
                    builder.Append("\\n");
                    break;
                case '\r':
                    builder.Append("\\r");
                    break;
                case '\t':
                    builder.Append("\\t");
                    break;
                default:
                    if (c < ' ')
                    {
                        builder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
        return builder.ToString();
    }

    public static string Marshal(string value)
    {
        return Escape(value);
    }

    public static string EscapeString(string value)
    {
        return Escape(value);
    }
}
