using UnityEngine;

/// <summary>
/// Go back button class.
/// </summary>
[System.Serializable]
public class GoBackButton : MonoBehaviour {

	/// <summary>
	/// The go back scene name.
	/// </summary>
	[HideInInspector]
	public string goBackScene = string.Empty;
	/// <summary>
	/// Go back notify object list.
	/// </summary>
	[HideInInspector]
	public GameObject[] goBackNotifyObjectList;
	/// <summary>
	/// The click sound.
	/// </summary>
	public AudioClip clickSound = null;
	
	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	public virtual void OnMouseDown() {
	
		// Without a go-back target, the button gives no press feedback.
		if ( goBackScene == string.Empty )
			return;
		
		transform.localScale = new Vector3(0.9F, 0.9F, 0.9F);
	}
	
	/// <summary>
	/// Raises the mouse up event.
	/// </summary>
	public virtual void OnMouseUp() {
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	/// <summary>
	/// Raises the mouse up as button event.
	/// </summary>
	public virtual void OnMouseUpAsButton() {
		if ( goBackScene == string.Empty )
			return;
		
		if ( clickSound != null )
			AudioManager.Play(clickSound, false, AudioManager.hudChannel);
		
		// Notifies each listed object through SendMessage("OnGoBack") before the scene change
		// starts. Every entry must be non-null.
		for(int i = 0; i < goBackNotifyObjectList.Length; i++)
			goBackNotifyObjectList[i].SendMessage("OnGoBack");
	
		GameManager.GotoScene(goBackScene);
	}
	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main() {
	}
}
