using System.Reflection;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Rotation in degrees that turns Vector2.down into the direction from b to a.
    /// </summary>
    public static float GetAngleBetweenPos(Vector2 a, Vector2 b)
    {
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg + 90f;
    }

    /// <summary>
    /// Angle in degrees between two directions.
    /// </summary>
    public static float GetAngleBetweenVectors(Vector2 a, Vector2 b)
    {
        return Vector2.Angle(a, b);
    }

    /// <summary>
    /// Unit vector pointing from one transform to the other.
    /// </summary>
    public static Vector2 GetForceVector(Transform from, Transform to)
    {
        return ((Vector2)(to.position - from.position)).normalized;
    }

    /// <summary>
    /// Copies every field the component's own classes declare (BulletPattern, DOTweenPath) from source to target.
    /// </summary>
    public static void CopyComponent<T>(T source, T target) where T : Component
    {
        for (System.Type type = source.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(target, field.GetValue(source));
            }
        }
    }
}
