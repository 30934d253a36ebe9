public class PlayerAircraftData
{
    public string BulletID { get; set; }
    public float BulletSpeed { get; set; }
    // bullet of default
    public float BaseFireRate { get; set; }                  // fire rate of bullet default
    public float[] BaseBulletDamage { get; set; }               // damage of bullet default

    public float[] BaseMissileDamage { get; set; }

    public float[] BaseMissileFireRate { get; set; }

    public float UpgradeBulletDamage { get; set; }
    // missile
    public float UpgradeMissileDamage { get; set; }

    // Current Upgrade
    public int CurrentUpgrade { get; set; } // current upgrade of bullet. 
    public int MaxUpgrade { get; set; }// max upgrade of bullet
}
