// Stand-in for the SocialConnector share plug-in: no share sheet here. Sharing is reported with
// [share]: the text, the URL and the image path.
using UnityEngine;

public class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("[share] " + text + " " + url + " image " + textureUrl);
	}
}
