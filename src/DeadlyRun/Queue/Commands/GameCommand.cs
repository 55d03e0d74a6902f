/*
 * Base for commands that need the game scene controller, which the queue injects before Start
 * through IInjectable<GameSceneController>.
 */
using DeadlyRun.UI.Game;

namespace DeadlyRun.Queue.Commands {
    public class GameCommand : SimpleCommand, IInjectable<GameSceneController>
    {
        protected GameSceneController GameController;

        public void Inject(GameSceneController arg)
        {
            GameController = arg;
        }
    }
}
