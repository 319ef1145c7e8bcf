/*
 * Event arguments carrying the WPF Key that was pressed; it is set in the constructor and
 * read-only afterwards.
 */
using System;
using System.Windows.Input;

namespace Privovex.Services
{
    public class KeyPressedArgs : EventArgs
    {
        public KeyPressedArgs(Key key)
        {
            this.KeyPressed = key;
        }

        public Key KeyPressed { get; private set; }
    }
}
