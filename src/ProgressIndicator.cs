/*
 * Shows the saved level and difficulty by activating only the object whose index matches each
 * value and deactivating the rest. The display refreshes whenever the component is enabled. A
 * value outside an array's range leaves every object in that array inactive.
 */
using UnityEngine;

[AddComponentMenu("Divinas/Scene/ProgressIndicator")]
public class ProgressIndicator : MonoBehaviour 
{
	public GameObject[] levels;
	public GameObject[] difficulty;
	
	void OnEnable(){
		UpdateProgress();
	}

	public void UpdateProgress()
	{
		UpdateProgress(Saver.Instance.SaveGameLevel, (int)Saver.Instance.SaveDifficulty);
	}

	public void UpdateProgress(int lvl, int diff)
	{
		if(DebuggerLog.GlobalLog)
			Debug.Log(string.Format("UpdateProgress {0}, {1}",lvl, (Enums.Difficulty)diff));

		for(int i = 0; i < levels.Length; ++i){
			levels[i].SetActive(i == lvl);
		}

		for(int i = 0; i < difficulty.Length; ++i){
			difficulty[i].SetActive(i == diff);
		}
	}
}
