/*
 * Label subclass that adds only a parameterless constructor calling the base one.
 */
namespace Melnolix.SDK.Controls;

public class JustifiedLabel : Label
{
    public JustifiedLabel() : base()
    {
        
    }
}
