/*
 * Base for all quests: a quest has a tier, a completion flag and a target N taken from its tier
 * table, and it receives gameplay events through no-op virtual hooks that each subclass overrides
 * for what it counts. It raises Completed when it finishes. Quests save and load through
 * ISerializable, writing a type hint plus Tier and IsCompleted, and subclasses add their own
 * counters. CreateRandomQuest picks one of nine quest kinds for a given tier.
 */
using System;
using System.Runtime.Serialization;
using DeadlyRun.Data;
using DeadlyRun.Game.Items.PlayerItems;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DeadlyRun.Quests
{
	[Serializable]
	public abstract class Quest : ISerializable
	{
		/// <summary>
		/// NonSerialized, so handlers are never written out with the quest and listeners must
		/// subscribe again after loading.
		/// </summary>
		[NonSerialized] private Action<Quest> completedInternal;

	    /// <summary>
	    /// Targets indexed by Tier; each subclass here gives three values, so Tier must be 0, 1 or
	    /// 2.
	    /// </summary>
	    public abstract int[] TierValues { get; }

		public int Reward
	    {
	        get { return GameValues.RewardForQuestTier(Tier); }
	    }

        public virtual string FullDescription
	    {
	        get { return "Default quest description with param {0}"; }
	    }

        public virtual string LeftToDoText
	    {
	        get { return "{0} left";}
	    }

        public virtual string LeftToDoValue
	    {
	        get { return N.ToString();}
	    }

        public virtual int N
	    {
	        // For example, JumpNTimes at Tier 1 gives 150.
	        get { return TierValues[Tier]; }
	    }

        public virtual string SecondParam
	    {
	        get { return ""; }
	    }

        protected Quest(int tier)
		{
			Tier = tier;
		}

		public Quest()
		{
		}

		public Quest(SerializationInfo info, StreamingContext context)
		{
		    // The typed reads throw InvalidCastException when the stored entry cannot be converted
		    // directly; the catch then reads the same names as JValue tokens.
		    try
		    {
                Tier = info.GetInt32("Tier");
                IsCompleted = info.GetBoolean("IsCompleted");
		    }
            catch (InvalidCastException)
            {
                Tier = GetJvalue(info, "Tier").Value<int>();
                IsCompleted = GetJvalue(info, "IsCompleted").Value<bool>();
		    }
		}

        protected JValue GetJvalue(SerializationInfo info, string name)
        {
            return (JValue)info.GetValue(name, typeof(JValue));
        }

        public int Tier { get; }
        public bool IsCompleted { get; private set; }

	    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes the concrete class and its assembly name in the "$type" form that Json.NET
			// uses for type hints, ahead of the quest's own values.
			info.AddValue("$type", $"{GetType()}, {GetType().Assembly.GetName().Name}");
			info.AddValue("Tier", Tier);
			info.AddValue("IsCompleted", IsCompleted);
		}

		public event Action<Quest> Completed
		{
			add { completedInternal += value; }
			remove { completedInternal -= value; }
		}

		/// <summary>
		/// Compares runtime classes only; UseWeaponNTimes narrows this to matching weapons as well.
		/// </summary>
		public virtual bool HasSameTypeAs(Quest quest)
		{
			return GetType() == quest.GetType();
		}

	    public static Quest CreateRandomQuest(int tier)
	    {
	        // Range with int arguments excludes the upper bound, so id runs from 0 to 8 and each
	        // of the nine cases is equally likely; a new quest kind needs both a case and a larger
	        // bound.
	        var id = UnityEngine.Random.Range(0, 9);

	        switch (id)
	        {
	            case 0:
	                return UseWeaponNTimes.GetRandom(tier);
                case 1:
                    return TakeFirstPlaceNTimes.GetRandom(tier);
                case 2:
                    return TakeFirstPlaceNTimesInRow.GetRandom(tier);
                case 3:
                    return JumpNTimes.GetRandom(tier);
                case 4:
                    return UseNDifferentWeapons.GetRandom(tier);
                case 5:
	                return UseJerkNTimes.GetRandom(tier);
	            case 6:
	                return SpendNEnergy.GetRandom(tier);
	            case 7:
	                return RunForNMeters.GetRandom(tier);
	            case 8:
	                return JumpNTimesPerRun.GetRandom(tier);
                default:
	                throw new Exception(string.Format("No quest with id {0}", id));
	            
	        }
	    }

	    /// <summary>
	    /// Subclasses call this from their event overrides once their progress reaches N.
	    /// </summary>
	    protected void Complete()
	    {
            IsCompleted = true;
            completedInternal(this);
	    }

        #region Events
	    
        /// <summary>
        /// Event hooks that do nothing by default; a subclass overrides only the ones that move its
        /// progress.
        /// </summary>
        public virtual void AddWeaponUsage(PlayerItemType itemType)
        {
            
        }

        public virtual void Jump()
        {
            
        }

        public virtual void StartRace()
        {
            
        }

        public virtual void FinishRace(int place)
        {
            
        }

        public virtual void FailRace()
        {
            
        }

        public virtual void Fall(bool isObstacle)
        {
            
        }

        public virtual void UseEnergy()
        {
            
        }

        public virtual void UseJerk()
        {
            
        }

        public virtual void Move(Vector3 vector3)
        {
            
        }
	    
	    
        #endregion
	}
}
