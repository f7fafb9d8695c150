namespace ActivationResponses
{
    /// <summary>
    /// A reply record: a code (1 ok, 0 failed, -1 refused), a text and a key or final address.
    /// </summary>
    public class ActivationReply
    {
        public int k53uJmbdhq;

        public string aEXuW0LsOg = "";

        public string Tq2uTH7tAL = "";
    }
}
