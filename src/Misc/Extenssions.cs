/*
 * Searches a MAUI element tree depth-first for the first element of type T. It checks the element
 * itself first, then recurses into its logical children in order.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace Melnolix.Misc
{
    // Classe de extensão para localizar elementos
    public class Extenssions
    {
        private T FindChild<T>(Element element) where T : Element
        {
            if (element is T target)
            {
                return target;
            }

            // Only elements that implement IElementController have children to visit; any other
            // element ends the search on that branch. A null result from a subtree makes the loop
            // try the next sibling.
            if (element is IElementController controller)
            {
                foreach (var child in controller.LogicalChildren)
                {
                    var result = FindChild<T>(child);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }
    }
}
