/*
 * Selects the container type. The numbering starts at 1, so 0 matches no member.
 */
namespace Melnolix.SDK.UI;

public enum ContentType
{
    StackLayout=1,   
    Frame=2
}
