/*
 * Declares a navigation bar type for the menu that adds nothing to UINavigationBar.
 */
using UnityEngine;

using Game.UI;



public class MenuNavigationBar : UINavigationBar
{
}
