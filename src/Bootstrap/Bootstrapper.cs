using System.Windows.Forms;

namespace Bootstrap
{
    internal partial class Bootstrapper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		public Bootstrapper()
        {
            // This is the only statement the constructor runs, and it receives the new instance.
            f1pt6u8lHQk6Wj2EbWS(this);
        }

		static void f1pt6u8lHQk6Wj2EbWS(object o) { }
	}
}
