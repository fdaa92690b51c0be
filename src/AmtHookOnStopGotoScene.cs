using UnityEngine;

public class AmtHookOnStopGotoScene : MonoBehaviour
{
    public string sceneName = string.Empty;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// Going by its name, this is called when a movie stops, and it loads sceneName.
    /// </summary>
    public virtual void DoStopMovieHook()
    {
        GameManager.GotoScene(sceneName);
    }

}
