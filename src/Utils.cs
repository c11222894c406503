/*
 * Loads a texture from a URL, polling the request until it is done and returning null if it
 * reported an error.
 */
using UnityEngine;

public class Utils : MonoBehaviour {

	private const string LOG_TAG = "UnitySample.Utils";
	
	public static Texture loadImage (string url){

		Texture texture = null;
		var www = new WWW(url);
		while (true) {
			if (www.isDone) {
					texture = www.error == null ? www.texture : null;
					www.Dispose();
					break;
			}
		}//while
		return texture;
	}//func

}
