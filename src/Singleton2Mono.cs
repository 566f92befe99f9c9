using UnityEngine;

/// <summary>
/// A MonoBehaviour that registers itself as the one instance of T.
/// </summary>
public class Singleton2Mono<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    protected void SetIntance(T instance)
    {
        _instance = instance;
    }

    public static T GetInstance()
    {
        return _instance;
    }
}
