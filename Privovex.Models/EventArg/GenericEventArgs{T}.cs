/*
 * Carries one value of any type as event arguments, fixed at construction.
 */
using System;

namespace Privovex.Models.EventArg {
    public class GenericEventArgs<T>: EventArgs {
        public GenericEventArgs(T t) {
            Data = t;
        }

        public T Data {
            get; private set;
        }
    }
}
