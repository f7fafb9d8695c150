/*
 * Declares an empty class that adds nothing to what ComponentBase provides.
 */
using System.Windows.Forms;

public  class DefaultHandler : ComponentBase{
}
