/*
 * Quest that needs a number of distinct weapon types, 3, 4 or 5 by tier. The list of types already
 * used and the counter from QuestWithCounter grow together and are both saved, so each type is
 * counted once across races and sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DeadlyRun.Game.Items.PlayerItems;
using Newtonsoft.Json.Linq;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class UseNDifferentWeapons : QuestWithCounter
    {
        private List<PlayerItemType> usedItems = new List<PlayerItemType>();

        public override string FullDescription
        {
            get { return "Use <color={1}>{0}</color> different weapons";}
        }

        public override int[] TierValues
        {
            get { return new int[]{3, 4, 5}; }
        }

        public override void AddWeaponUsage(PlayerItemType itemType)
        {
            // Repeated types are ignored; e.g. Fish, Fish, Ufo gives counter 2.
            if (!usedItems.Contains(itemType))
            {
                usedItems.Add(itemType);
                counter++;
            }

            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            return new UseNDifferentWeapons(tier);
        }

        public UseNDifferentWeapons(int tier) : base(tier)
        {
        }

        public UseNDifferentWeapons(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // A quest saved before the counted types were kept starts with none.
            try
            {
                // When the entry is absent, GetValue throws SerializationException and the empty
                // list from the field initializer stays in place.
                usedItems = (List<PlayerItemType>)info.GetValue("usedItems", typeof(List<PlayerItemType>));
            }
            catch (SerializationException)
            {
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("usedItems", usedItems);
        }
    }
}
