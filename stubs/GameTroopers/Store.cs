// Stand-in for the GameTroopers store plugin: the game reads only its purchase result.
namespace GameTroopers {
	namespace Store {
		public enum PurchaseResult { OK, Failed, Cancelled }
	}
}
