/*
 * Plays the promo movie, shows the system cursor and wires two buttons to the promo screen's
 * actions. Exit stores scene 1 in Saver.sceneToLoad and then loads scene 0. Buy only logs the
 * click.
 */
using UnityEngine;

public class PromoTest : MonoBehaviour 
{

	public BroadcastCollider exitBtn;
	public BroadcastCollider BuyBtn;

	void Start () 
	{
		Saver.Instance.MoviePlayback.PlayMovie("promo.mp4", true, null);
		Cursor.SetCursor(null, Vector3.zero, CursorMode.Auto);
		Screen.showCursor = true;
		exitBtn.Input += new BroadcastCollider.InputEventHandler(ExitClick);
		BuyBtn.Input += new BroadcastCollider.InputEventHandler(BuyClick);
	}
	
	void ExitClick(InputPhase inputPhase, BroadcastCollider brodcastCollider)
	{		
		// Only the start of a touch counts, so a single click does not trigger the action again on
		// later input phases.
		if (inputPhase == InputPhase.InputBegan)
		{
			Debug.Log("EXIT");
			Saver.Instance.sceneToLoad = 1;
			Application.LoadLevel(0);
		}
	}

	void BuyClick(InputPhase inputPhase, BroadcastCollider brodcastCollider)
	{		
		if (inputPhase == InputPhase.InputBegan)
		{
			Debug.Log("BUY");
		}
	}
	
}
