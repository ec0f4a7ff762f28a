/*
 * Drives a full-screen GUITexture fade. As a scene starts, Update fades it toward clear and then
 * hides it. SceneEnding, which page starts, fades it toward black and loads the stored scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class screenFader : MonoBehaviour {
	public string scene; 
	public float fadeSpeed = 1.5f;          
	
	private bool sceneStarting = true;      
	
	public void Awake ()
	{
		guiTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}
	
	public void Update ()
	{
		if(sceneStarting)
			StartScene();
	}

	public void FadeToClear ()
	{
		guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
	}
		
		
	public void FadeToBlack ()
	{
		guiTexture.color = Color.Lerp(guiTexture.color, Color.black, fadeSpeed * Time.deltaTime);
	}

	public void StartScene ()
	{
		FadeToClear();
		// Each Lerp closes fadeSpeed × deltaTime of the remaining gap, so the colour never reaches
		// its target exactly; at 60 fps with fadeSpeed 1.5 that is 2.5% a frame, which is why
		// thresholds end both fades.
		if(guiTexture.color.a <= 0.05f)
		{
			guiTexture.color = Color.clear;
			guiTexture.enabled = false;
			sceneStarting = false;
		}
	}
	
	public IEnumerator SceneEnding (string sceneName) {
		scene = sceneName;
		while(true){
			EndScene();
			yield return new WaitForSeconds(0.01f);			
		}
	}

	public void EndScene ()
	{
		guiTexture.enabled = true;
		
		FadeToBlack();
		
		// The scene loads at half opacity, not at full black.
		if(guiTexture.color.a >= 0.5f)
			Application.LoadLevel(scene);
	}
}
