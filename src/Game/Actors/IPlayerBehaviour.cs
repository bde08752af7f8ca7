/*
 * Sets mass from a value and a radius on the given Player.
 */
namespace Game.Actors {
	public interface IPlayerBehaviour {
		void SetMass(float val, float radius, Player applyTo);
	}
}
