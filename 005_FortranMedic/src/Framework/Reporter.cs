using System.Collections.Generic;

/// <summary>
/// Keeps the fix actions and advice that the report offers. Registering gives the id that the log lines carry;
/// Run executes the action with that id.
/// </summary>
public static class Reporter
{
	private static readonly List<IMessage> messages = new List<IMessage>();

	/// <summary>When false, Run does nothing (no action is applied).</summary>
	public static bool Enabled;

	/// <summary>Forgets the actions of the previous run.</summary>
	public static void Clear()
	{
		lock (messages)
		{
			messages.Clear();
		}
	}

	/// <summary>Registers an action; returns its id, or -1 for none.</summary>
	public static int Register(IMessage message)
	{
		if (message == null)
		{
			return -1;
		}
		lock (messages)
		{
			messages.Add(message);
			return messages.Count - 1;
		}
	}

	public static int AddMessage(IMessage message) { return Register(message); }

	public static int Create(IMessage message) { return Register(message); }

	public static int Show(IMessage message) { return Register(message); }

	public static int Evaluate(IMessage message) { return Register(message); }

	public static int Count
	{
		get { lock (messages) { return messages.Count; } }
	}

	/// <summary>Runs the action with the id; true when it was applied.</summary>
	public static bool Run(int id)
	{
		IMessage message;
		lock (messages)
		{
			if (!Enabled || id < 0 || id >= messages.Count)
			{
				return false;
			}
			message = messages[id];
		}
		return message.Execute();
	}
}
