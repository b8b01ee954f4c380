// Stand-in for MFC's command routing interfaces (mfcmifc80.dll, Windows-only): a host window implements
// ICommandSource, hands it to a control's ICommandTarget.Initialize, and routes its menu command ids to
// the handlers the control registers.
namespace Microsoft.VisualC.MFC
{
  public delegate void CommandHandler(uint cmdID);

  public delegate void CommandUIHandler(uint cmdID, ICommandUI cmdUI);

  public interface ICommandUI
  {
    bool Enabled { get; set; }
  }

  public interface ICommandSource
  {
    void AddCommandHandler(uint cmdID, CommandHandler cmdHandler);
    void AddCommandUIHandler(uint cmdID, CommandUIHandler cmdUIHandler);
  }

  public interface ICommandTarget
  {
    void Initialize(ICommandSource cmdSource);
  }
}
