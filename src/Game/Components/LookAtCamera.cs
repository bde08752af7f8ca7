/*
 * Each frame copies the match camera's world rotation, keeping this object aligned with the view.
 */
using Garmerel.Utils;
using UnityEngine;
using Game.Match;

namespace Game.Components
{
	public class LookAtCamera : MonoBehaviour
	{
		private void Update()
		{
			transform.rotation = FastSingleton<GMatch>.Instance.levelController.camController.cam.transform.rotation;
		}
	}
}
