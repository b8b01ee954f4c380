namespace UtilityCommon
{
    // What a MsgEventArgs asks of the message window: a message (None) or a command.
    public enum MsgCmd { None, ClearAll, BeginUpdate, EndUpdate, Update, NonVisible, Visible }

    public enum MsgClass { None, Log, Generic }

    // Decides a message's colour in the message window; Debug messages are hidden.
    public enum MsgCategory { Info, Category, Error, Caution, Gray, Debug, Hint, Status, User }
}
