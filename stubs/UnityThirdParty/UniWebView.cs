// A stand-in for the UniWebView plugin (a web view inside the Unity player), written for running this
// project's scripts off Unity: no page is shown; Load hands the address to the system as OpenURL does.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public void Load(string url)
    {
        Application.OpenURL(url);
    }
}
