// Stand-in for the UnitySingletonPersistent script (one component kept across scenes), written for running the project's code on .NET.
using UnityEngine;

public class UnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
    static T instance;

    // Finds the existing T, else creates a persistent GameObject carrying one.
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    // Keeps the first instance alive across scenes and destroys any duplicate's GameObject.
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
