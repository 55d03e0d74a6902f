// DOTween stand-in: TweenExtensions, the controls of a tween the game uses (Kill).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good, sending it to its end first if complete is true. Null or dead tweens are ignored.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.KillTween(complete);
    }
}
