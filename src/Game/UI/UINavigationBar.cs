/*
 * Holds a fixed set of bar items found by Tag. GetItem returns the first match or null, and
 * SetAvailableItems hides every item and then shows each one whose tag is listed.
 */
using UnityEngine;

namespace Game.UI
{
	public class UINavigationBar : MonoBehaviour
	{
		[SerializeField]
		private UIBarItem[] _items;

		public UIBarItem[] Items
		{
			get { return _items; }
		}

		/// <summary>
		/// An empty tag list leaves every item hidden.
		/// </summary>
		public void SetAvailableItems(params int[] tags)
		{
			DisableAllItems();
			for(var i = 0; i < _items.Length; i++)
			{
				for(var j = 0; j < tags.Length; j++)
				{
					if(_items[i].Tag == tags[j])
					{
						_items[i].gameObject.SetActive(true);
					}
				}
			}
		}

		public UIBarItem GetItem(int targetTag)
		{
			for(int i = 0; i < _items.Length; i++)
			{
				if(_items[i].Tag == targetTag)
				{
					return _items[i];
				}
			}

			return null;
		}

		private void DisableAllItems()
		{
			for(int i = 0; i < _items.Length; i++)
			{
				_items[i].gameObject.SetActive(false);
			}
		}
	}
}
