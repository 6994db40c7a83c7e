/*
 * Wraps an int flag whose get and set each take a lock, so a value written on one thread is seen
 * on others. A read followed by a write is still two separate locked steps.
 */
namespace Uninstall.Utilites.Tracing.Submit
{
    class AtomControl
    {
        private int _control = 0;
        public int Control
        {
            get
            {
                lock (lockControl)
                {
                    return _control;
                }
            }
            set
            {
                lock (lockControl)
                {
                    _control = value;
                }
            }
        }

        /// <summary>
        /// Static, so every instance locks on the same object.
        /// </summary>
        private readonly static object lockControl = new object();


    }
}
