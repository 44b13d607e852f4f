/*
 * Contract for Spine objects that recompute themselves through a parameterless Update.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
