/*
 * Subclasses Entry with no added members, giving a separately targetable type.
 */
namespace Melnolix.SDK.Controls;

public class CustomEntry : Entry
{
    public CustomEntry() { }
}
