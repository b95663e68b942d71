using UnityEngine;

public class SingeltonBase<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {

        get
        {
            // Uses the cached instance first, then one already in the scene, and only then creates
            // a hidden object that is not saved and is not unloaded with scenes.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    _instance = obj.AddComponent(typeof(T)) as T;
                }
            }

            return _instance;
        }
    }

    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The first instance to wake, or the one Instance already found, is kept. Any other one
        // destroys its own GameObject, so one copy survives scene loads.
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
