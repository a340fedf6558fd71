/*
 * Each frame points this object's forward away from the main camera.
 */
using UnityEngine;

public class RotateCanvas : MonoBehaviour
{

    private void Update()
    {
        //It faces camera
        var dir = transform.position - Camera.main.transform.position;
        transform.rotation = Quaternion.LookRotation(dir);
    }
}
