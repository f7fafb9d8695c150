namespace ActivationStatus
{
    /// <summary>
    /// The one result record: a code (1 ok, 0 failed; for the licence 1 activated, 0 trial),
    /// a text (the reply or the error) and, for a download to memory, its stream.
    /// </summary>
    public class ActivationInfo
    {
        public int k53uJmbdhq;

        public string aEXuW0LsOg = "";

        public object Stream;
    }
}
