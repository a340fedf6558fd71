/*
 * Each frame eases the camera toward a point 5 up and 10 behind the tagged player in its local
 * space, and turns it to the player's heading pitched 15 degrees about x.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
	//Переменные:
	Transform target;
	float axis;
    public float rotateSpeed = 3f;
    public float smoothTime = 1f;
    Vector3 velocity = Vector3.zero;

    //Запуск:
    void Start () 
    {
		target = GameObject.FindGameObjectWithTag("Player").transform;
    }

	//Апдейт:
    void Update () 
    {
        // TransformPoint applies the player's scale, so the offset grows as the player grows.
        Vector3 pos = target.TransformPoint(new Vector3(0f, 5f, -10f));
		//Следить за transformом игрока
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, smoothTime);

		//Следить за поворотом игрока
		transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation * Quaternion.Euler(Vector3.right * 15), Time.deltaTime * 5);
	}
}
