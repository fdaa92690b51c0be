/*
 * Starts iTween animations on its GameObject according to public flags, all launched from Start: a
 * looping horizontal swing with optional z rotation, a looping alpha fade, a one-shot scale and a
 * one-shot relative move. Swing and Fade run as endless coroutines that wait out each tween before
 * starting the opposite one.
 */
using UnityEngine;

public class Tween : MonoBehaviour
{
	public bool enableRendererOnStart;

	public bool swing;

	public float swingTime = 3;

	public float swingXDelta = 15;

	public float swingRotateAngelDelta;

	public float swingStartTime;

	public bool fade;

	public float fadeFrom = 1;

	public float fadeTo;

	public float fadeTime = 10;

	public bool scale;

	public Vector3 scaleTo;

	public float scaleTime = 1;

	public bool move;

	public Vector3 moveBy;

	public string moveEaseType = "linear";

	public float moveTime = 1;

	public virtual void Start()
	{
		iTween.Init(gameObject);

		if (swing)
			StartCoroutine(Swing());

		if (fade)
			StartCoroutine(Fade());

		if (scale)
			Scale();

		if (move)
			Move();

		// Needs a Renderer on the same object, as Fade does.
		if (enableRendererOnStart)
			gameObject.GetComponent<Renderer>().enabled = true;
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// After swingStartTime, alternates relative moves of +swingXDelta/2 and -swingXDelta/2, each
	/// lasting swingTime. With the default 15, the object moves 7.5 units right and back,
	/// oscillating between its start and start + 7.5.
	/// </summary>
	public virtual System.Collections.IEnumerator Swing()
	{
		yield return new WaitForSeconds(swingStartTime);

		while (true)
		{
			var args = iTween.Hash("x", swingXDelta / 2, "easeType", "easeInOutQuad", "time", swingTime, "looptype", "none");

			iTween.MoveBy(gameObject, args);

			// Rotation is added only for a positive angle; zero or negative values disable it.
			if (swingRotateAngelDelta > 0)
			{
				args = iTween.Hash("z", swingRotateAngelDelta / 2, "easeType", "easeInOutQuad", "time", swingTime, "looptype", "none");
				iTween.RotateBy(gameObject, args);
			}

			yield return new WaitForSeconds(swingTime);

			args = iTween.Hash("x", -swingXDelta / 2, "easeType", "easeInOutQuad", "time", swingTime, "looptype", "none");

			iTween.MoveBy(gameObject, args);

			if (swingRotateAngelDelta > 0)
			{
				args = iTween.Hash("z", -swingRotateAngelDelta / 2, "easeType", "easeInOutQuad", "time", swingTime, "looptype", "none");
				iTween.RotateBy(gameObject, args);
			}

			yield return new WaitForSeconds(swingTime);
		}
	}

	public virtual System.Collections.IEnumerator Fade()
	{
		var color = gameObject.GetComponent<Renderer>().material.color;
		// Alpha is forced to fadeFrom first, so the ping-pong between fadeFrom and fadeTo starts
		// from a known value.
		color.a = fadeFrom;
		gameObject.GetComponent<Renderer>().material.color = color;

		while (true)
		{
			var args = iTween.Hash("a", fadeTo, "easeType", "linear", "time", fadeTime);

			iTween.ColorTo(gameObject, args);

			yield return new WaitForSeconds(fadeTime);

			args = iTween.Hash("a", fadeFrom, "easeType", "linear", "time", fadeTime);

			iTween.ColorTo(gameObject, args);

			yield return new WaitForSeconds(fadeTime);
		}
	}

	public virtual void Scale()
	{
		var args = iTween.Hash("scale", scaleTo, "easeType", "linear", "time", scaleTime);

		iTween.ScaleTo(gameObject, args);
	}

	public virtual void Move()
	{
		var args = iTween.Hash("amount", moveBy, "easeType", moveEaseType, "time", moveTime);

		iTween.MoveBy(gameObject, args);
	}
}
