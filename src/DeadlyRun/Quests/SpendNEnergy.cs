/*
 * Counts energy spends for a quest: each UseEnergy call adds one to the counter and calls Complete
 * once it reaches N.
 */
using System.Runtime.Serialization;

namespace DeadlyRun.Quests {
	[System.Serializable]
	public class SpendNEnergy : QuestWithCounter {
		public override string FullDescription
		{
			get
			{
				return "Spend <color={1}>{0}</color> energy";
			}
		}

		public override int[] TierValues {
			get {
				// Candidate target values, one per tier.
				return new[] { 5, 10, 15 };
			}
		}

		public override void UseEnergy() {
			counter++;

			if (counter >= N)
				Complete();
		}

		public static Quest GetRandom(int tier) {
			return new SpendNEnergy(tier);
		}

		public SpendNEnergy(int tier) : base(tier) { }
		/// <summary>
		/// Constructor used by deserialization; it passes the stored data straight to the base.
		/// </summary>
		public SpendNEnergy(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
