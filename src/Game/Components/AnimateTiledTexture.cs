using System.Collections;
using UnityEngine;

namespace Game.Components
{
	/// <summary>
	/// This steps through a columns by rows sprite sheet, framesPerSecond tiles each second.
	/// </summary>
	public class AnimateTiledTexture : MonoBehaviour
	{
		
		public int columns = 2;						//Number of columns in the tilemap
		public int rows = 2;						//Number of rows in the tilemap
		public float framesPerSecond = 10f;			//Number of tiles per second
	
		// Position of the current frame in the tilemap.
		private int _index;
	
		private Renderer _cachedRenderer;

		private void OnEnable()
		{
			// Cache a reference to the attached renderer component.
			_cachedRenderer = GetComponent<Renderer>();
		
			// Start the animation.
			StartCoroutine(UpdateTiling());

			// Each tile covers 1/columns by 1/rows of the texture; a 2x2 sheet gives 0.5 by 0.5.
			var size = new Vector2(1f / columns, 1f / rows);
			
			// Set the renderer's material to show the correct tile of the tilemap.
			_cachedRenderer.material.SetTextureScale("_MainTex", size);
		}

		IEnumerator UpdateTiling()
		{
			while (true)
			{
				//Move to the next index
				_index++;
				// The index wraps after the last tile; 2x2 cycles 0 to 3, and the first step shows
				// tile 1.
				if (_index >= rows * columns)
					_index = 0;

				//Split into x and y indexes
				var offset = new Vector2((float)_index / columns - (_index / columns), //x index
					1f - (float)(_index / columns) / rows);							  //y index

				_cachedRenderer.sharedMaterial.SetTextureOffset("_MainTex", offset);

				// At 10 frames per second each tile is held for 0.1 seconds.
				yield return new WaitForSeconds(1f / framesPerSecond);
			}
		}
	}
}
