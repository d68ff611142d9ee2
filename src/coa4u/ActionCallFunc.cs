using System;

namespace coa4u
{
    // Calls a function with its receiver when it starts.
    public class ActionCallFunc<T> : ActionInstant
    {
        private T receiver;
        private Action<T> func;

        public ActionCallFunc(T targetReceiver, Action<T> targetFunc)
        {
            receiver = targetReceiver;
            func = targetFunc;
        }

        public override void Start()
        {
            base.Start();
            func(receiver);
        }
    }
}
