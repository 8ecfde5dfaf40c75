/*
 * Button handlers that each open a fixed external web page through Application.OpenURL.
 */
using UnityEngine;

public class LinksScript : MonoBehaviour 
{
	public void WebsiteUrl()
    {
		Application.OpenURL("http://www.samplestudio.example");
	}

	public void FacebookUrl()
    {
        Application.OpenURL("https://www.facebook.com/samplestudio");
	}
}
