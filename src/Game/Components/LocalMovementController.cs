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
			// Flattening y keeps motion level, and without renormalising, a tilted camera moves
			// the object more slowly.
			f.y = 0;
			transform.position += f * speed * Time.deltaTime;
		}
	}
}
