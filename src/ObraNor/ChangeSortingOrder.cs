/*
 * Sets the MeshRenderer's sortingOrder on Start, in edit mode and at runtime.
 */
using UnityEngine;

namespace ObraNor
{
    [ExecuteInEditMode]
    public class ChangeSortingOrder : MonoBehaviour {

        public int order = 8;

        void Start()
        {
            GetComponent<MeshRenderer>().sortingOrder = order;
        }
    }
}
