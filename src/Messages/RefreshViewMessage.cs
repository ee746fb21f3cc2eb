/*
 * Wraps any object as a ValueChangedMessage for the MVVM messenger.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Melnolix.Messages;

public class RefreshViewMessage : ValueChangedMessage<object>
{
    public RefreshViewMessage(object value) : base(value)
    {
    }
}
