/*
 * Scrolls a UI text upward at speed units per second. Once it has moved more than its scaled
 * height plus 650, it snaps back to its start position and counting begins again.
 */
using UnityEngine;

[System.Serializable]
public class CanvasCreditsText : MonoBehaviour {
    public float speed = 32.0f;
    
    private UnityEngine.UI.Text text;
    private float textHeight;
    private float totalMoved;
    private Vector3 orgPos;
    private float parentHeight;
	
	public virtual void Start () {
		text = GetComponent<UnityEngine.UI.Text>();
	    orgPos = text.transform.position;
	}
	
	public virtual void Update () {
		// Read lazily in Update because the rect height can still be zero at Start; while it stays
		// zero, the text never wraps.
		if (textHeight <= 0) textHeight = text.rectTransform.rect.height;
		totalMoved += Time.deltaTime * speed;
		var newY = text.transform.localPosition.y + Time.deltaTime * speed;
		var newPos = text.transform.localPosition;
		newPos.y = newY;
		text.transform.localPosition = newPos;
		if (textHeight > 0) {
        	if (totalMoved > (text.transform.localScale.y * textHeight + 650)) {
            	text.transform.position = orgPos;
            	totalMoved = -parentHeight;
        	}		
        }
	}

}
