using UnityEngine;

/// <summary>
/// Shows a number of stars.
/// </summary>
public class UIRate : MonoBehaviour
{
    [SerializeField]
    private GameObject[] stars;

    public void SetUp(int numStars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < numStars);
        }
    }
}
