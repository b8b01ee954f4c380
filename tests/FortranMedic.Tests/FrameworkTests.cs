using System.Collections.Generic;
using Xunit;

public class FrameworkTests
{
	[Fact]
	public void ReportLinesReachTheHandlersWithKindAndActionId()
	{
		var records = new List<LogRecord>();
		HostAdapter handler = (sender, record) => records.Add(record);
		ReportBase.Logged += handler;
		try
		{
			ReportBase.WriteLine("plain");
			ReportBase.WriteError((object)7, "broken");
			ReportBase.WriteWarning("careful");
			ReportBase.WriteHeading("Heading", true);
		}
		finally
		{
			ReportBase.Logged -= handler;
		}
		Assert.Equal(4, records.Count);
		Assert.Equal(ErrorCategory.Value0, records[0].Category);
		Assert.Equal(-1, records[0].ActionId);
		Assert.Equal(ErrorCategory.Value7, records[1].Category);
		Assert.Equal(7, records[1].ActionId);
		Assert.Equal(ErrorCategory.Value6, records[2].Category);
		Assert.True(records[3].Emphasis);
	}

	private class CountingAction : IMessage
	{
		public int Runs;

		public override bool Execute()
		{
			Runs++;
			return true;
		}
	}

	[Fact]
	public void ReporterRunsOnlyRegisteredActionsWhileEnabled()
	{
		Reporter.Clear();
		var action = new CountingAction();
		int id = Reporter.Register(action);
		Assert.Equal(0, id);
		Reporter.Enabled = false;
		Assert.False(Reporter.Run(id));
		Reporter.Enabled = true;
		Assert.True(Reporter.Run(id));
		Assert.False(Reporter.Run(id + 1));
		Reporter.Clear();
		Assert.False(Reporter.Run(id));
		Assert.Equal(1, action.Runs);
	}
}
