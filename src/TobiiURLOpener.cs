/*
 * Opens a fixed web page through Application.OpenURL.
 */
using UnityEngine;

public class TobiiURLOpener : MonoBehaviour
{
    public void OpenTobiiURL()
    {
        Application.OpenURL("http://www.tobiigaming.com/discover");
    }
}
