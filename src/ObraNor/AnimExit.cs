/*
 * Deactivates its own GameObject whenever OnAnimEnd is called.
 */
using UnityEngine;

namespace ObraNor
{
    public class AnimExit : MonoBehaviour
    {
        public void OnAnimEnd()
        {
            gameObject.SetActive(false);
        }
    }
}
