using UnityEngine;

namespace ObraNor
{
    /// <summary>
    /// One light on the wheel's rim.
    /// </summary>
    public class DotLight : MonoBehaviour
    {
        public SpriteRenderer spRend;
    }
}
