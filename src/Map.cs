/*
 * Shows a map panel that slides on and off screen like the inventory window and uses the same
 * opening, closing and opened flags. Clicking a location looks up a route from the saved current
 * location to the target. If one exists, Update moves the player marker along it and loads the
 * scene on arrival; otherwise the scene loads at once. The current location is saved under the
 * map-location tag each time, even before travel finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class for showing the map and controlling the navigation.
/// </summary>
[System.Serializable]
public class Map : MonoBehaviour
{
    public GameObject player;
    public GameObject cottage;
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip locationClickSound;
    public AudioClip[] goingSoundList;
    public Message openedMapForFirstTimeMessage;
    
    /// <summary>
    /// Maps each child iTweenPath's pathName to the path. A route is found by the name "from-to",
    /// or by "to-from" played in reverse.
    /// </summary>
    Hashtable pathList = new Hashtable();
    
    /// <summary>
    /// going, goingPath, goingPathLength, goingPos, goingtoScene and goingSound together describe
    /// the trip in progress that Update advances.
    /// </summary>
    bool going;
    Vector3[] goingPath;
    float goingPathLength;
    float goingPos;
    string goingtoScene;
    AudioClip goingSound;
    GameObject bg;
    /// <summary>
    /// The map's position at Start. GotoLocation uses it to shift route points by how far the map
    /// has moved since then.
    /// </summary>
    Vector3 orgPos;
    bool closing;
    bool opening;
    bool opened = true;
    GameObject inventoryManager;
    string defaultLocation = "Beach";

    void Awake ()
    {
    }

    void Start ()
    {
        bg = GameObject.Find("MapBg");
        inventoryManager = GameObject.Find("InventoryManager");
        orgPos = gameObject.transform.position;
        // When two paths share a pathName, the later one in the array replaces the earlier one.
        iTweenPath[] paths = GetComponentsInChildren<iTweenPath>();
        int i = 0;
        while (i < paths.Length)
        {
            var p = paths[i];
            pathList[p.pathName] = p;
            i++;
        }
        // The marker stays hidden except while travelling.
        player.GetComponent<Renderer>().enabled = false;
        // Seeds the saved location with the default so that later loads find a value.
        if (!ES2.Exists("save.dat?tag=map-location"))
        {
            ES2.Save(defaultLocation, "save.dat?tag=map-location");
        }
        // opened starts true so this silent close (no tween, no sound) passes the guard and places
        // the map off screen.
        StartCoroutine(Close(false, false));
    }

    void Update ()
    {
        if (going == true)
        {
            iTween.PutOnPath(player, goingPath, goingPos);
            if (goingPos == 1)
            {
                going = false;
                player.GetComponent<Renderer>().enabled = false;
                if (goingSound != null)
                {
                    AudioManager.Stop(goingSound);
                }
                GameManager.GotoScene(goingtoScene);
            }
            else
            {
                // Moves about 300 world units per second along the path. For example, a path 600
                // long at 60 fps adds about 0.0083 per frame and takes about 2 s.
                goingPos += (300*Time.deltaTime/goingPathLength);
                int overshot = goingPos <= 1 ? 0 : 1;
                if (overshot == 1)
                {
                    // Clamped to exactly 1, so the next frame puts the marker on the end point and
                    // the equality check above starts arrival.
                    goingPos = 1;
                }
            }
        }
    }

    /// <summary>
    /// A click on the map itself closes it with effects and audio; Close refuses this while
    /// travelling.
    /// </summary>
    void OnMouseDown()
    {
        Close();
    }

    public virtual float GetWidth()
    {
        return bg.GetComponent<Renderer>().bounds.size.x;
    }

    public virtual float GetHeight()
    {
        return bg.GetComponent<Renderer>().bounds.size.y;
    }

    public virtual void GotoLocation(string location, string scene)
    {
        // Clicks are ignored while a trip is running.
        if (going == true)
        {
            return;
        }
        if (locationClickSound != null)
        {
            AudioManager.Play(locationClickSound);
        }
        iTweenPath path = null;
        goingPath = null;
        string curLocation = defaultLocation;
        if (ES2.Exists("save.dat?tag=map-location"))
        {
            curLocation = ES2.Load<string>("save.dat?tag=map-location");
        }
        // For example, with current location Beach and target Forest, it tries Beach-Forest
        // forward and then Forest-Beach reversed.
        if (pathList.ContainsKey(curLocation + "-" + location) == true)
        {
            path = (iTweenPath)pathList[curLocation + "-" + location];
            if (path != null)
            {
                goingPath = iTweenPath.GetPath(path.pathName);
            }
        }
        else if (pathList.ContainsKey(location + "-" + curLocation) == true)
        {
            path = (iTweenPath)pathList[location + "-" + curLocation];
            if (path != null)
            {
                goingPath = iTweenPath.GetPathReversed(path.pathName);
            }
        }
        if (goingPath != null)
        {
            int i = 0;
            while (i < goingPath.Length)
            {
                // Subtracts the map's vertical shift since Start (orgPos.y minus the current y),
                // so the route follows the map where it is now.
                goingPath[i].y = goingPath[i].y - (orgPos.y - transform.position.y);
                i++;
            }
            goingPos = 0;
            goingPathLength = iTween.PathLength(goingPath);
            goingtoScene = scene;
            going = true;
            player.GetComponent<Renderer>().enabled = true;
            // Picks one travel clip at random; Update stops it on arrival.
            if (goingSoundList.Length > 0)
            {
                goingSound = goingSoundList[Random.Range(0, goingSoundList.Length)];
                AudioManager.Play(goingSound, true);
            }
        }
        else
        {
            // With no route between the two locations, the scene changes straight away and no
            // marker is shown.
            GameManager.GotoScene(scene);
        }
        ES2.Save(location, "save.dat?tag=map-location");
    }

    public virtual IEnumerator Open()
    {
        if ((opening == true || opened == true))
        {
            yield break;
        }
        GameManager.NotOKToExit();
        print("Opening map.");
        opening = true;
        closing = false;
        GameManager.HideHUD();
        // Closes the inventory window without effects so it is not on screen together with the
        // map.
        InventoryManager.Close(false);
        if (openSound != null)
        {
            AudioManager.Play(openSound);
        }
        // The cottage marker is shown only once State records it as spotted.
        cottage.SetActive(State.cottageSpotted);
        Vector2 dimensions = GameManager.GetScreenSizeInWorldCoords();
        float pos = -dimensions.y/2 - GetHeight()/2 - 300;
        var mapPosition = gameObject.transform.position;
        mapPosition.y = pos;
        gameObject.transform.position = mapPosition;
        iTween.MoveTo(gameObject, iTween.Hash("y", 50, "easeType", "easeInQuad", "time", 0.3f));
        yield return new WaitForSeconds(0.3f);
        if (opening == true)
        {
            opening = false;
            opened = true;
        }
        if (!State.openedMapForFirstTime)
        {
            if (openedMapForFirstTimeMessage != null)
            {
                MessageManager.Show(openedMapForFirstTimeMessage, 2);
            }
            // The flag is set even without a message, so the first-open check passes only once.
            State.openedMapForFirstTime = true;
        }
        GameManager.OKToExit();
    }

    public virtual void Close()
    {
        StartCoroutine(Close(true, true));
    }

    public virtual void Close(bool effects)
    {
        StartCoroutine(Close(effects, true));
    }

    public virtual IEnumerator Close(bool effects, bool playAudio)
    {
        // Closing is refused during travel, so the map stays up until the scene loads.
        if (going == true)
        {
            yield break;
        }
        if ((closing == true || opened != true))
        {
            yield break;
        }
        GameManager.NotOKToExit();
        print("Closing map.");
        opening = false;
        closing = true;
        if (playAudio == true)
        {
            if (closeSound != null)
            {
                AudioManager.Play(closeSound);
            }
        }
        Vector2 dimensions = GameManager.GetScreenSizeInWorldCoords();
        float pos = -dimensions.y/2 - GetHeight()/2 - 300;
        if (effects == true)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", pos, "easeType", "easeOutQuad", "time", 0.3f));
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            var mapPosition = gameObject.transform.position;
            mapPosition.y = pos;
            gameObject.transform.position = mapPosition;
        }
        GameManager.ShowHUD();
        if (closing == true)
        {
            closing = false;
            opened = false;
        }
        GameManager.OKToExit();
    }

    public void Main()
    {
    }
}
