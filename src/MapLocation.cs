/*
 * Passes this object's name, as the location key, and its scene to the map's GotoLocation when
 * clicked.
 */
using UnityEngine;

[System.Serializable]
public class MapLocation : MonoBehaviour
{
    public string gotoScene;
    GameObject map;

    void Start ()
    {
        map = GameObject.Find("Map");
    }

    void Update ()
    {
    }

    void OnMouseDown()
    {
        ((Map)map.GetComponent(typeof(Map))).GotoLocation(gameObject.name, gotoScene);
    }
    
    public void Main()
    {
    }
}
