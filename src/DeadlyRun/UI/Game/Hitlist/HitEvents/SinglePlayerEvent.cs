/*
 * The base for hit-list entries about one player. The constructor stores the name as LeftText, and
 * RightText is always the empty string.
 */
namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    public abstract class SinglePlayerEvent : HitEvent
    {
        public override string LeftText
        {
            get;
        }

        public override string RightText
        {
            get { return ""; }
        }

        protected SinglePlayerEvent(string player)
        {
            LeftText = player;
        }
    }
}
