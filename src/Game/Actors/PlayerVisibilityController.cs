/*
 * Keeps a player's nickname label on screen above the player while the player's renderer is
 * visible. Initialize supplies the player and the label and turns the component on. Unity's
 * visibility callbacks then toggle both _isVisible and enabled. Each frame, Update projects a
 * point one unit above the visual container through the main camera onto the label. A hidden or
 * distant player's label is parked far off screen.
 */
using UnityEngine;

namespace Game.Actors
{
    public class PlayerVisibilityController : MonoBehaviour
    {
        private Canvas _nicknameCanvas;
        private Player _player;
        private RectTransform _textRect;

        private const float _yOffset = 1F;

        private bool _isInitialize;
        private bool _isVisible;

        public void Initialize(Player player, Canvas nicknameCanvas, RectTransform nicknameTextRect)
        {
            _nicknameCanvas = nicknameCanvas;
            _textRect = nicknameTextRect;
            _player = player;
            _isInitialize = true;
            enabled = true;
        }

        void OnBecameInvisible()
        {
            // hide nickname

            _isVisible = false;
            enabled = false;

            if (_textRect)
            {
                // The label is moved out of view rather than deactivated, so Update can simply
                // move it back once the player is visible again.
                _textRect.transform.position = new Vector3(9999F, 9999F, 9999F);
            }
        }

        void OnBecameVisible()
        {
            _isVisible = true;
            enabled = true;
        }

        private void Update()
        {
            // The component can be enabled before Initialize has set _player and _textRect, so
            // Update waits for both flags.
            if (!_isInitialize || !_isVisible)
            {
                return;
            }

            var distToCamera = (_player.visualContainer.transform.position - Camera.main.transform.position).magnitude;

            var pos = new Vector3(_player.visualContainer.transform.position.x, _player.visualContainer.transform.position.y + _yOffset,
                _player.visualContainer.transform.position.z);

            var playerPos = Camera.main.WorldToScreenPoint(pos);

            _textRect.transform.position = playerPos;

            // Beyond 40 world units from the camera, the label is hidden even while the player is
            // on screen.
            if (distToCamera > 40)
            {
                _textRect.transform.position = new Vector3(9999, 9999, 9999);
            }
        }
    }
}
