/*
 * Event payload carrying a DialogResult, set by the constructor and changeable only inside the
 * class.
 */
namespace OrmTest
{
    public class DialogEventArgs
    {
        public DialogEventArgs(DialogResult dialogResult)
        {
            Result = dialogResult;
        }

        public DialogResult Result { get; private set; }
    }
}
