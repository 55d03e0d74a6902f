/*
 * Quest that counts uses of one weapon type, 5, 10 or 15 by tier. GetRandom picks the weapon,
 * SecondParam supplies its displayed name for the description, and the weapon is saved as its
 * integer enum value next to the inherited counter. Two such quests count as the same kind only
 * when their weapons match.
 */
using System;
using System.Runtime.Serialization;
using DeadlyRun.Game.Items.PlayerItems;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
    [Serializable]
    public class UseWeaponNTimes : QuestWithCounter
    {
        public PlayerItemType WeaponType { get; private set; }

        public override string SecondParam
        {
            get
            {
                // Passes the enum name to L10n.Localize and returns the text it gives back.
                return L10n.Localize(WeaponType.ToString());
            }
        }

        public override string FullDescription
        {
            get { return "Use <color={3}>{2}</color> <color={1}>{0}</color> times";}
        }

        public override int[] TierValues
        {
            get { return new int[]{5, 10, 15}; }
        }

        public override void AddWeaponUsage(PlayerItemType itemType)
        {
            // Uses of any other weapon are ignored but still run the completion check.
            if (itemType == WeaponType)
            {
                counter++;
            }
            
            if (counter >= N)
            {
                Complete();
            }
        }

        public static Quest GetRandom(int tier)
        {
            var quest = new UseWeaponNTimes(tier);

            var types = new PlayerItemType[]
            {
                PlayerItemType.AngelWings,
                PlayerItemType.Fish,
                PlayerItemType.Ufo,
                PlayerItemType.Lego,
                PlayerItemType.Tobasco,
                PlayerItemType.Missile
            };

            // Range with int arguments excludes the upper bound, so any of the six types can be
            // picked.
            quest.WeaponType = types[UnityEngine.Random.Range(0, types.Length)];
            
            return quest;
        }

        public override bool HasSameTypeAs(Quest quest)
        {
            var q = quest as UseWeaponNTimes;
            if (q == null)
            {
                return false;
            }
            return q.WeaponType == WeaponType;
        }

        /// <summary>
        /// Used alone, this leaves WeaponType at the enum's default value; GetRandom sets it right
        /// after.
        /// </summary>
        public UseWeaponNTimes(int tier) : base(tier)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored as an int, so changing the enum's numeric values would load saved quests with
            // a different weapon.
            info.AddValue("WeaponType", (int)WeaponType);
        }

        public UseWeaponNTimes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            try
            {
                WeaponType = (PlayerItemType) info.GetInt32("WeaponType");
            }
            catch (InvalidCastException)
            {
                WeaponType = (PlayerItemType) GetJvalue(info, "WeaponType").Value<int>();
            }
        }
    }
}
