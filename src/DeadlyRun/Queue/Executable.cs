/*
 * Pairs a queued command with its Update routine; Routine stays null until the queue's first
 * update step creates it.
 */
using System.Collections;

namespace DeadlyRun.Queue {
    public class Executable
    {
        public Executable(IExecutionCommand command, IEnumerator routine)
        {
            Command = command;
            Routine = routine;
        }

        public IExecutionCommand Command { get; set; }
        public IEnumerator Routine { get; set; }
    }
}
