// Stand-in for the SocialConnector share plug-in: no share sheet here. Share reports the text, the
// URL and the image file it would hand to the system's share sheet with [share].
using UnityEngine;

public class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("[share] " + text + " | " + url + " | " + textureUrl);
	}
}
