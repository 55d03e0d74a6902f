/*
 * Keeps injectors in the order they were added and runs each one against a target, so the target
 * receives every object whose type it accepts.
 */
using System.Collections.Generic;

namespace DeadlyRun.Queue {
    public class MassInjector
    {
        private List<IInjector> injectors = new List<IInjector>();

        public void AddInjector(IInjector injector)
        {
            injectors.Add(injector);
        }

        public void InjectAllInto(IInjectable injectable)
        {
            foreach (var injector in injectors)
            {
                injector.MakeInjection(injectable);
            }
        }

        public void ClearAllDead()
        {
            for (int i = 0; i < injectors.Count; i++)
            {
                if (!injectors[i].IsAlive)
                {
                    injectors.RemoveAt(i);
                    // Stepping back rechecks the element that RemoveAt shifted into i; otherwise
                    // adjacent dead entries would survive.
                    i--;
                }
            }
        }
    }
}
