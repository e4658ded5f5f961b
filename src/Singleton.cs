using UnityEngine;

/// <summary>
/// Gives each manager type one static access point: Instance is the live T in the scene, or null when
/// there is none. It never creates one, and a destroyed T is looked for again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
