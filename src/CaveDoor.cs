/*
 * Manages the cave door's three looks, plain, soaked in gasoline and gone, from
 * State.caveDoorWithGasoline and State.caveDoorDestroyed. AddGasoline records the gasoline and
 * swaps to the soaked sprite, Destroy plays a fire and fades the soaked door out, and a click
 * shows the locked or the refusal message depending on whether the door is destroyed.
 */
using UnityEngine;
using System.Collections;

public class CaveDoor : MonoBehaviour {

    public Message lockedMessage;
    public AudioClip lockedSound;
    public Message refuseToGoInMessage;
    public GameObject doorWithGas;
    public GameObject fire;
    public GameObject fireInnerCore;
    public GameObject fireOuterCore;
    public GameObject fireSmoke;

    public void Start() {
        // A destroyed door hides both sprites; otherwise exactly one shows, chosen by the gasoline
        // flag.
        GetComponent<Renderer>().enabled = !IsDestroyed() && !HasGas();
        doorWithGas.GetComponent<Renderer>().enabled = !IsDestroyed() && HasGas();
        fire.SetActive(false);
    }

    public void Update() {}

    public bool IsDestroyed() {
		return State.caveDoorDestroyed;
	}

	public bool HasGas() {
		return State.caveDoorWithGasoline;
	}

    public void AddGasoline() {
        State.caveDoorWithGasoline = true;
        GetComponent<Renderer>().enabled = false;
        doorWithGas.GetComponent<Renderer>().enabled = true;
    }

	public IEnumerator Destroy() {
        GameManager.NotOKToExit();
		fire.SetActive(true);
        yield return new WaitForSeconds(1);

        float alpha = 1;
        // Alpha drops by 0.025 every 0.1 s, so the fade takes about 40 steps, roughly four
        // seconds.
        while (alpha >= 0) {
            doorWithGas.GetComponent<Renderer>().material.color = new Color(doorWithGas.GetComponent<Renderer>().material.color.r,doorWithGas.GetComponent<Renderer>().material.color.g,doorWithGas.GetComponent<Renderer>().material.color.b, alpha);
            fireInnerCore.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,alpha));
            fireOuterCore.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,alpha));
            fireSmoke.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,alpha));
            yield return new WaitForSeconds(0.1f);
            alpha -= 0.025f;
        }

        // Puts the door alpha back to 1 and the fire tints back to 0.5 once they are hidden, so
        // the materials keep their normal values.
        doorWithGas.GetComponent<Renderer>().material.color = new Color(doorWithGas.GetComponent<Renderer>().material.color.r,doorWithGas.GetComponent<Renderer>().material.color.g,doorWithGas.GetComponent<Renderer>().material.color.b, 1);
        doorWithGas.GetComponent<Renderer>().enabled = false;
        fireInnerCore.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
        fireOuterCore.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
        fireSmoke.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
        fire.SetActive(false);
        GameManager.OKToExit();
	}

    public IEnumerator OnMouseDown() {
        if (!IsDestroyed()) {
            if (lockedSound != null) {
                AudioManager.Play(lockedSound);
                // The message waits until the locked sound has finished.
                yield return new WaitForSeconds(lockedSound.length);
            }
            if (lockedMessage != null) MessageManager.Show(lockedMessage);
        }
        else if (refuseToGoInMessage != null) MessageManager.Show(refuseToGoInMessage);
    }

}
