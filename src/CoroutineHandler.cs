/*
 * Keeps one static instance of this component; a second copy destroys its GameObject, and the
 * reference clears on quit.
 */
using UnityEngine;

public class CoroutineHandler : MonoBehaviour
{
    public static CoroutineHandler Instance;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
    }

    void OnApplicationQuit()
    {
        Instance = null;
    }
}
