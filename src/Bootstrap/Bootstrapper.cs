/*
 * Declares a parameterless constructor for the partial Bootstrapper class that does no work.
 */
using System.Windows.Forms;

namespace Bootstrap
{
    internal partial class Bootstrapper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
		public Bootstrapper()
        {
        }
	}
}
