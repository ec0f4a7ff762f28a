/*
 * Every 0.3 s, shows this Image fully when handler.chance is at least no and hides it otherwise;
 * e.g. with no = 3 it shows at chance 3 or more.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

[System.Serializable]
public class shuttle : MonoBehaviour {
	public int no;
	
	public IEnumerator Start () {	
		while(true){
		Color color = GetComponent<Image>().color;
		if(handler.chance >= no){
			color.a =1;
		}else{
			color.a =0;
		}
		GetComponent<Image>().color = color;
		yield return new WaitForSeconds(.3f);			
		}
	}

	public void Update () {
	}
}
