/*
 * Wraps one object and, through MakeInjection, hands it only to targets implementing
 * IInjectable<T> for exactly that T; other targets are ignored.
 */
namespace DeadlyRun.Queue {
    public class Injector<T> : IInjector where T : class
    {
        private readonly T injection;

        public bool IsAlive
        {
            get { return injection != null; }
        }

        public Injector(T injection)
        {
            this.injection = injection;
        }



        private void MakeInjection(IInjectable<T> target)
        {
            target.Inject(injection);
        }

        public void MakeInjection(IInjectable target)
        {
            var targetWithInterface = target as IInjectable<T>;
            if (targetWithInterface == null)
            {
                return;
            }

            targetWithInterface.Inject(injection);
        }

    }

    public static class Injector
    {

        public static IInjector Create<T>(T injection) where T:class
        {
            // T comes from the argument's static type, so Create(this) in ExecutionQueue reaches
            // only IInjectable<ExecutionQueue> targets.
            return new Injector<T>(injection);
        }
    }
}
