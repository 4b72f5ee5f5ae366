/*
 * Turns a friend-chat-response network event into a typed callback: it reads a source string and a
 * slot result from the event parameters and passes both to the handler installed through
 * SetCallBack.
 */
using System;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

sealed class FriendChatResponseEvent : ActionHandlerBase<string, FriendSlots.SlotResult>, ICallbackSource<string, FriendSlots.SlotResult>, FriendResponse, IEventReceiver
{
    public override ChatEventCode EventCode() { return ChatEventCode.FriendChatResponse; }

    protected override void OnEventReceived(EventData eventData)
    {
        string source = (string)eventData.Parameters[(byte)5];
        // The slot result comes in as a boxed int, so it is unboxed to int before the cast to the
        // enum.
        FriendSlots.SlotResult slotResult = (FriendSlots.SlotResult)(int)eventData.Parameters[(byte)17];

        Dispatch(source, slotResult);
    }

    void ICallbackSource<string, FriendSlots.SlotResult>.SetCallBack(Action<string, FriendSlots.SlotResult> callBack)
    {
        SetHandler(callBack);
    }
}
