/*
 * Runs queued commands one at a time, by priority and then arrival order, while background
 * commands run alongside, all stepped once per frame by a global coroutine that StartProcessing
 * launches. A command receives every registered injection, then Start, then one step of its Update
 * routine per frame until the routine ends or IsOver is true; OnOver and Finally follow. A command
 * that throws is logged, finalized and dropped while the loop carries on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace DeadlyRun.Queue
{
    public class ExecutionQueue
    {
        /// <summary>
        /// One FIFO per priority, made on first use and never removed; emptied queues are skipped.
        /// </summary>
        private readonly Dictionary<Priority, Queue<IExecutionCommand>> commands = new Dictionary<Priority, Queue<IExecutionCommand>>();
        /// <summary>
        /// Stepped each frame before the foreground command, including foreground commands that
        /// turned background mid-run.
        /// </summary>
        private readonly List<Executable> background = new List<Executable>();
        /// <summary>
        /// The one foreground command; null lets the next frame dequeue another.
        /// </summary>
        private Executable currentExecutable = null;

        private readonly MassInjector massInjector;

        private IEnumerator processCoroutine;

        public ExecutionQueue(MassInjector massInjector)
        {
            this.massInjector = massInjector;
            // Commands implementing IInjectable<ExecutionQueue> receive this queue when they
            // start.
            massInjector.AddInjector(Injector.Create(this));
        }

        public void AddToEndOfQueue(IExecutionCommand command, Priority priority = Priority.Normal)
        {
            Queue<IExecutionCommand> commandsQueue;
            commands.TryGetValue(priority, out commandsQueue);
            if (commandsQueue == null)
            {
                commandsQueue = new Queue<IExecutionCommand>();
                commands.Add(priority, commandsQueue);
            }

            commandsQueue.Enqueue(command);
        }

        private IExecutionCommand Next()
        {            
            // Keys are copied and sorted on each call, lowest first; the first non-empty queue is
            // dequeued, and null means all are empty.
            var order = commands.Keys.ToList();
            order.Sort();
            foreach (var priority in order)
            {
                var currentQueue = commands[priority];
                if (currentQueue.Count == 0)
                {
                    continue;
                }

                return currentQueue.Dequeue();
            }

            return null;
        }

        protected virtual IEnumerator ProcessCoroutine()
        {
            while(true)
            {
                // Yielding first means nothing runs on the frame StartProcessing is called.
                yield return null;
                ProcessBackgroundTasks();
                if (currentExecutable == null)
                {
                    // At most one command is dequeued per frame, so starting a background one
                    // delays the next foreground command by a frame.
                    var next = Next();
                    if (next == null)
                    {
                        continue;
                    }

                    if (next.IsBackground)
                    {
                        StartBackgroundTask(next);
                    }
                    else if (StartCommand(next))
                    {
                        // A failed start was already logged and finalized, leaving the slot empty;
                        // on success the routine is created on the next frame.
                        currentExecutable = new Executable(next, null);
                    }
                }
                else
                {
                    var isCurrentExecutableOver = UpdateCommand(currentExecutable);
                    
                    if (isCurrentExecutableOver)
                    {
                        currentExecutable = null;
                    }
                    else if (currentExecutable.Command.IsBackground)
                    {
                        // It keeps its routine and continues in the background list, freeing the
                        // slot for the next command.
                        background.Add(currentExecutable);
                        currentExecutable = null;
                    }
                }
            }
            // ReSharper disable once IteratorNeverReturns
        }

        private void StartBackgroundTask(IExecutionCommand command)
        {
            if (StartCommand(command))
            {
                background.Add(new Executable(command, null));
            }
        }

        private bool StartCommand(IExecutionCommand command)
        {
            try
            {
                // Injection comes before Start so injected fields are set when Start reads them; a
                // failure in either calls Finally but not OnOver.
                massInjector.InjectAllInto(command);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                FinalizeCommand(command);
                return false;
            }


            try
            {
                command.Start();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                FinalizeCommand(command);
                return false;
            }

            return true;
        }

        private bool UpdateCommand(Executable executable)
        {
            var isNextFrame = true;
            bool isOver;

            var currentCommand = executable.Command;
            try
            {
                var routine = executable.Routine;
                // The first call only creates the routine, as an iterator runs nothing until
                // MoveNext. Example: a routine yielding twice is created on frame 1, steps true on
                // frames 2 and 3 and false on frame 4, which ends the command.
                if (routine == null)
                {
                    executable.Routine = currentCommand.Update();
                }
                else
                {
                    isNextFrame = routine.MoveNext();
                }
                // Read after each step, so IsOver can end a command that still has routine steps
                // left.
                isOver = currentCommand.IsOver;

            }
            catch (Exception e)
            {
                // A throw from Update, MoveNext or IsOver skips OnOver but still runs Finally.
                Debug.LogException(e);
                FinalizeCommand(currentCommand);
                return true;
            }

            if (isNextFrame && !isOver)
            {
                return false;
            }


            try
            {
                try
                {
                    currentCommand.OnOver();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            finally
            {
                FinalizeCommand(currentCommand);
            }

            return true;
        }

        private void ProcessBackgroundTasks()
        {
            // Backwards iteration keeps unvisited indexes valid when a task is removed.
            for (var i = background.Count - 1; i >= 0; i--)
            {
                var task = background[i];
                if (UpdateCommand(task))
                {
                    background.Remove(task);
                }
            }
        }


        /// <summary>
        /// Finally's errors are logged and swallowed; subclasses may override this step.
        /// </summary>
        protected virtual void FinalizeCommand(IExecutionCommand currentCommand)
        {
            try
            {
                currentCommand.Finally();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void AddInjector(IInjector injector)
        {
            // Affects only commands started afterwards, since injection happens in StartCommand.
            massInjector.AddInjector(injector);
        }
        
        public void StartProcessing()
        {
            // Each call starts a separate loop over the same queues and foreground slot.
            processCoroutine = ProcessCoroutine();
            Coroutiner.StartGlobalCoroutine(processCoroutine);
        }
    }
}
