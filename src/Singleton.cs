/*
 * Gives each MonoBehaviour type T a scene instance, found on first use and cached until Destroy
 * clears it.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }

    public void Destroy()
    {
        instance = null;
    }
}
