// Stand-in for the HyperCasual framework's event argument types.
using System;

namespace HyperCasual.Data
{
    public class ValueArgs<T> : EventArgs
    {
        public T Target { get; private set; }

        public ValueArgs(T target)
        {
            Target = target;
        }
    }

    public class IntArgs : ValueArgs<int>
    {
        public IntArgs(int value) : base(value)
        {
        }
    }

    public class IntChangedArgs : EventArgs
    {
        public int Previous { get; private set; }
        public int Current { get; private set; }

        public IntChangedArgs(int previous, int current)
        {
            Previous = previous;
            Current = current;
        }
    }
}
