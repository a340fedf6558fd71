/*
 * Button handler that reloads the currently loaded level.
 */
using UnityEngine;

public class Reload : MonoBehaviour
{
    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
