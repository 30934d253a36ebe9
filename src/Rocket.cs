using UnityEngine;

/// <summary>
/// Ship 4's missile: launched upwards from where it is spawned, it then homes in on the closest
/// enemy with the damage of the ship's weapon.
/// </summary>
public class Rocket : HomingBullet
{
    public float Speed = 8f;

    private void OnEnable()
    {
        MoveSpeed = Speed;
        Damage = UnitController.Instance.SamplePlayer.Weapon.BulletDamage;
        gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
        Rigid2D.velocity = Vector2.zero;
        // A force applied for one physics step reaches Speed.
        Launch(Vector2.up * Speed, 1f / Time.fixedDeltaTime);
        Trigger();
        UnitController.Instance.UpdateObjectCount(1);
    }
}
