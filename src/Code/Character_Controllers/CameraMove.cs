using UnityEngine;

public class CameraMove : MonoBehaviour
{

    Vector3 t_Position = new Vector3(433.2567f, 4.066438f, 252.2588f);// mainMenu
	public float moveSpeed = 1.5f;
	// Use this for initialization
	void Awake()
	{
		t_Position = transform.position;
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
        transform.position = Vector3.Lerp(transform.position, t_Position, Time.deltaTime * moveSpeed);

    }


	public void moveTo(Vector3 newTarget)
	{
		this.t_Position = newTarget;
	}
}
