namespace SoftKeyboard
{
    /// <summary>
    /// What VirtualKeyboardForm hands back: whether the entry was confirmed, and the text typed.
    /// The caller creates it and puts it in the form's Result.
    /// </summary>
    public class InputResult
    {
        public bool Confirmed;

        public string Text = "";
    }
}
