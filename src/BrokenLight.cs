/*
 * Makes sprites flicker like a faulty lamp. Every frame, Update calls DoFlash. Once its timer runs
 * out, DoFlash resets every listed sprite to its normal colour, sets them all to their flash
 * colour with chance flashingProbability, and then picks a random wait before the next check.
 */
using UnityEngine;

[System.Serializable]
public class Flash
{
    public GameObject sprite;
    public Color colorNormal = Color.white;
    public Color colorFlash = Color.white;
}
public class BrokenLight : MonoBehaviour
{
    public Flash[] flashList;
    public float flashingProbability = 0.5f;        // 1 = 100%, 0.5 = 50%
    public float flashingTimeFrom = 0.3f;           // In seconds
    public float flashingTimeTo = 0.6f;             // In seconds
    private bool flashing;
    private float nextFlashTime;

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
        this.DoFlash();
    }

    public virtual void DoFlash()
    {
        if (nextFlashTime > Time.time) return;
        this.Flash(false);
        // With a probability of 0.5, a draw of 0.3 flashes, while a draw of 0.7 keeps the normal
        // colour until the next check.
        if (UnityEngine.Random.Range(0f, 1f) <= flashingProbability)
        {
            this.Flash(true);
        }
        // The next check falls between flashingTimeFrom and flashingTimeTo seconds from now, for
        // example 0.3 to 0.6 s.
        nextFlashTime = Time.time + UnityEngine.Random.Range(flashingTimeFrom, flashingTimeTo);
    }

    public virtual void Flash(bool doFlash)
    {
        for (int i = 0; i < flashList.Length; i++)
        {
            Flash flash = flashList[i];
            flash.sprite.GetComponent<Renderer>().material.color = doFlash ? flash.colorFlash : flash.colorNormal;
        }
    }

    public virtual void Flash()
    {
        this.Flash(true);
    }

}
