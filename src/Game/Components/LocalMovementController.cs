using UnityEngine;

namespace Game.Components
{
	public class LocalMovementController : MonoBehaviour
	{
		public Camera cam;
		public float speed;
		
		private void Update()
		{
			var f = cam.transform.forward;
			// Flattening y keeps motion level; renormalising keeps the speed when the camera is tilted.
			f.y = 0;
			transform.position += f.normalized * speed * Time.deltaTime;
		}
	}
}
