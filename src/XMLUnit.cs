using System;

/// <summary>
/// One unit of a wave file: what to spawn, where, how it moves and fires.
/// </summary>
[Serializable]
public class XMLUnit
{
    public string SpawnName;
    public string MovePattern;
    public string BulletPattern;
    public string BulletID;
    public float FireRate;
    public float FireDelay;
    public float BulletSpeed;
    public float HP;
    public int Point;
    public float MoveDelay;
    public float MoveSpeed;
    public string Weapons = string.Empty;
    public int SquadState;
    public int FollowType;
    public float MoveDuration;
    public float X;
    public float Y;
    public int AxisX;
    public int AxisY;
}
