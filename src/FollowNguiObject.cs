/*
 * Every physics step, puts goFollower where this object appears on screen. It maps the position
 * through cam's viewport into Camera.main's world space and copies the rotation.
 */
using UnityEngine;

public class FollowNguiObject : MonoBehaviour
{
	public	GameObject				goFollower;
	public	Camera					cam;


	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void FixedUpdate()
	{
		UpdateFollowerPositon();
	}

	public void UpdateFollowerPositon()
	{
		Vector3 viewportPos = cam.WorldToViewportPoint(transform.position);
		viewportPos = Camera.main.ViewportToWorldPoint(viewportPos);

		// set ngui object position
		goFollower.transform.position = viewportPos;
		goFollower.transform.rotation = transform.rotation;
	}
}
