/*
 * Pickup base holding a PowerUp type and value, with empty overridable hooks.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BaseItem : MonoBehaviour
{

    public float Value;
    public PowerUp Type;

    public virtual void SetUp()
    {
    }

    public virtual void Activate()
    {
    }
}
